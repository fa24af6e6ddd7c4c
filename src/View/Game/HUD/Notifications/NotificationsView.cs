/*
 * Shows two kinds of HUD text messages: a center label that pops in by scaling from zero to full
 * size over one second and then hides, and a top label whose alpha can fade to zero. Each label is
 * the target of its own DOTween tweens, so DOKill on a label cancels any earlier animation before
 * a new message starts. IsFade reports whether the last fading top message has finished.
 */
using DG.Tweening;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.HUD.Notifications
{
    public class NotificationsView : View, INotificationsView
    {
        [Specify("CenterLabel")]
        private UILabel _centerLabel;

        [Specify]
        private UIPanel _panel;

        [Specify("TopLabel")]
        private UILabel _topLabel;

        public bool IsFade
        {
            get;
            protected set;
        }

        private readonly Color _topLabelOriginalColor;

        private bool _isFading;

        public NotificationsView([Resource("Prefabs/View/Game/HUD/Notifications", ScenePath = "UI Root/Game/HUD")]
            TestableGameObject obj, ILocalizationService localizationService) : base(obj, localizationService)
        {
            obj.SetActive(true);
            // Both labels start hidden, and the top label's starting color is saved so each new
            // message can restore full opacity.
            _centerLabel.enabled = false;
            _topLabel.enabled = false;
            _topLabel.text = (string.Empty);
            _topLabelOriginalColor = _topLabel.color;
        }

        public void Initialize(AnchorAdvanced anchorAdvanced)
        {
            _panel.SetAnchorAdvanced(anchorAdvanced);
            Show();
        }

        public void ShowCenterLabelMessage(string message)
        {
            _centerLabel.DOKill();
            _centerLabel.text = message;
            _centerLabel.gameObject.transform.localScale = Vector3.zero;
            _centerLabel.enabled = true;

            // SetTarget ties the scale tween to the label rather than its transform, so DOKill on
            // _centerLabel can cancel it.
            _centerLabel.gameObject.transform.DOScale(Vector3.one, 1.0f).SetTarget(_centerLabel).OnComplete(() => _centerLabel.enabled = false);
        }

        public void ShowTopLabelMessage(string description, bool fade = true)
        {
            IsFade = false;
            _topLabel.DOKill();
            _topLabel.enabled = true;
            _topLabel.text = (description);
            _topLabel.color = _topLabelOriginalColor;
            // Remembered for Close, which hides the top label only when the last message was
            // fading.
            _isFading = fade;
            if (fade)
            {
                // Holds the message for 3 seconds, then fades alpha to 0 over 1 second; IsFade
                // turns true only when the fade completes, and each new message resets it.
                DOTween.To(() => _topLabel.color
                    , x => _topLabel.color = x
                    , new Color(_topLabel.color.r, _topLabel.color.g, _topLabel.color.b, 0.0f), 1.0f).
                    SetTarget(_topLabel).SetDelay(3.0f).OnComplete(() => IsFade = true);
            }
        }

        public override void Close()
        {
            base.Close();
            _topLabel.DOKill();
            _centerLabel.DOKill();
            _centerLabel.enabled = false;

            // A non-fading top message stays enabled after Close.
            if (_isFading)
            {
                _topLabel.enabled = false;
            }
        }
    }
}
