/*
 * Anchors a background strip to the UI root at the top or bottom of the screen and places a close
 * button at a given screen point. SetBackgroundState sizes the strip from an offset and then
 * reports the strip's rectangle through DeadAreaChanged whenever the widget changes. A
 * non-positive offset hides the strip and reports an empty Rect. Button clicks are forwarded
 * through Clicked.
 */
using System;
using Planet.Ads;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Shared.AdsTools
{
    internal class AdsToolsView : View, IAdsToolsView
    {
        [UsedImplicitly, Specify("Background")]
        private UISprite _background;

        [UsedImplicitly, Specify("Button")]
        private UIButtonAdv _button;

        private readonly IUIRootInheritor _uiRootInheritor;

        public AdsToolsView([Resource("Prefabs/View/Shared/AdsTools", ScenePath = "UI Root/Shared")] TestableGameObject obj,
                                   IUIRootInheritor uiRootInheritor,
                                   ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _uiRootInheritor = uiRootInheritor;
            _button.Clicked += ButtonOnClicked;
            _background.SetAnchor(uiRootInheritor.Transform);
        }

        public event Action Clicked;
        public event Action<Rect> DeadAreaChanged;

        public void HideCloseButton()
        {
            _button.Enabled = false;
        }

        /// <summary>
        /// For Top, both anchors hang from the top edge. The strip runs from offset+1 units below
        /// that edge to 1 above it, so offset 50 gives bottom -51 and top 1. Bottom mirrors this
        /// from the bottom edge.
        /// </summary>
        public void SetBackgroundState(int offset, OffsetDirection offsetDirection)
        {
            if (offset > 0)
            {
                var anchor = NGUIExtensions.GetAnchorsAbsolute(_background);
                switch (offsetDirection)
                {
                    case OffsetDirection.Top:
                        anchor.BottomRelative = anchor.TopRelative = 1;
                        anchor.BottomAbsolute = -MathU.CeilToInt(offset) - 1;
                        anchor.TopAbsolute = 1;
                        break;
                    case OffsetDirection.Bottom:
                        anchor.BottomRelative = anchor.TopRelative = 0;
                        anchor.BottomAbsolute = -1;
                        anchor.TopAbsolute = MathU.CeilToInt(offset) + 1;
                        break;
                    default:
                        SLogger.LogError(SLogger.LogComponents.GUI, $"Unsupported {nameof(OffsetDirection)}.{offsetDirection}!");
                        // An unknown direction is logged, and the method returns before the
                        // background is changed.
                        return;
                }

                _background.SetUnifiedAnchor(anchor);
                _background.enabled = true;
                // Clearing onChange before subscribing keeps a single OnChange handler when this
                // is called repeatedly.
                _background.onChange = null;
                _background.onChange += OnChange;
            }
            else
            {
                _background.enabled = false;
                // default(Rect) tells listeners there is no dead area while the strip is hidden.
                OnDeadAreaChanged(default(Rect));
            }
        }

        public void ShowCloseButton(Vector2i screenPosition)
        {
            _button.Enabled = true;
            // Converts the screen point to world space with the UI camera. It then moves the
            // button half its background width right and half its height down in local units, so a
            // 60x40 background moves 30 right and 20 down.
            var worldPosition = _uiRootInheritor.Camera.ScreenToWorldPoint((Vector2)screenPosition);
            _button.transform.position = worldPosition;
            _button.transform.localPosition += new Vector3(_button.Background.width * 0.5f, -_button.Background.height * 0.5f);
        }

        private void ButtonOnClicked()
        {
            OnClicked();
        }

        protected virtual void OnClicked()
        {
            Action handler = Clicked;
            if (handler != null) handler();
        }

        private void OnChange()
        {
            OnDeadAreaChanged(_background.GetWidgetRect());
        }

        private void OnDeadAreaChanged(Rect deadArea)
        {
            if (DeadAreaChanged != null) DeadAreaChanged(deadArea);
        }
    }
}
