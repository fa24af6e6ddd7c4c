/*
 * Shows the update notes in a scrollable three-button dialog and draws attention to the positive
 * button with a colour tween. On Show the tween is reset with a 5-unit delay, and reaching the
 * bottom of the text restarts it with a 1-unit delay. The first scroll movement stops the tween
 * and detaches its own handler, while Close detaches it if no scroll happened. ScrollBarValue
 * reports how far the text has been read as a 0–100 number.
 */
using System.Collections.Generic;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.Windows.ThreeButtonDialogWindow;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.MainMenu.UpdateWindow
{
    internal class UpdateWindowView : ThreeButtonsDialogWindowView, IUpdateWindowView
    {
        [Specify("ScrollView/Label")]
        protected override UILabel MessageLabel { get; set; }

        [Specify("ScrollView")]
        private UIScrollViewAdv _scrollView;

        /// <summary>
        /// The colour tween on the positive button that highlights it.
        /// </summary>
        [Specify("PositiveButton")]
        private TweenColor _tweenColor;

        public UpdateWindowView(
            [Resource(Path = "Prefabs/View/MainMenu/UpdateWindow", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj, IUIRootInheritor inheritor, ILocalizationService localizationService)
            : base(obj, inheritor, localizationService)
        {
            _scrollView.BottomReached += ScrollViewOnBottomReached;
        }

        /// <summary>
        /// Both button anchors copy the base originals and override only their relative left and
        /// right edges with fixed values.
        /// </summary>
        protected override AnchorAdvanced NegativeAnchor
        {
            get
            {
                return new AnchorAdvanced(NegativeButtonOriginalAnchor)
                    {
                        LeftRelative = 0.01557665f,
                        RightRelative = 0.3297058f,
                    };
            }
        }

        protected override AnchorAdvanced PositiveAnchor
        {
            get
            {
                return new AnchorAdvanced(PositiveButtonOriginalAnchor)
                    {
                        LeftRelative = 0.6697961f,
                        RightRelative = 0.9839253f,
                    };
            }
        }

        public int ScrollBarValue
        {
            get
            {
                // When the text is taller than the panel, the scroll bar value becomes a rounded
                // percentage, e.g. 0.374 gives 37. When the whole text fits, it reports 100
                // because nothing is left to scroll.
                return _scrollView.panel.height < MessageLabel.height
                           ? Mathf.RoundToInt(_scrollView.verticalScrollBar.value * 100)
                           : 100;
            }
        }

        public override void Close()
        {
            _scrollView.MovedRelative -= ScrollViewOnMovedRelative;
            base.Close();
        }

        public override void Show()
        {
            // Subscribed on each Show and removed on Close or on the first move, so the handler is
            // attached at most once per showing.
            _scrollView.MovedRelative += ScrollViewOnMovedRelative;

            _tweenColor.delay = 5;
            ResetTween();

            base.Show();
            // Resets the scroll after the base Show so the text starts at the top, then resizes
            // the label collider to the current text.
            _scrollView.ResetPosition();
            MessageLabel.ResizeCollider();
        }

        private void ScrollViewOnBottomReached()
        {
            _tweenColor.delay = 1;
            _tweenColor.enabled = true;
        }

        private void ScrollViewOnMovedRelative(Vector3 vector3)
        {
            // Unsubscribes itself, so only the first movement after Show stops the highlight.
            _scrollView.MovedRelative -= ScrollViewOnMovedRelative;
            ResetTween();
            _tweenColor.enabled = false;
            _tweenColor.delay = 0;
        }

        /// <summary>
        /// Left empty so clicks on the blocking background do not dismiss this window.
        /// </summary>
        protected override void BlockingColliderOnClick()
        {
        }

        protected override List<OriginalAnchor> GetOriginalAnchors(Ads.OffsetDirection offsetDirection)
        {
            // The blocking collider is the widget that SetOffset shifts.
            return new List<OriginalAnchor> {new OriginalAnchor(BlockingCollider, true)};
        }

        private void ResetTween()
        {
            // Sets the button colour back to the tween's start by hand, in addition to resetting
            // the tween, so the button starts from the start colour.
            PositiveButton.Background.color = _tweenColor.from;
            _tweenColor.ResetToBeginning();
        }
    }
}
