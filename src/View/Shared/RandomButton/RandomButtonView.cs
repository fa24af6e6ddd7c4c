/*
 * Wraps a tutorial HUD button prefab. Clicks on the inner button are passed on through Clicked,
 * and a scale tween pulses the button for as long as SetParameters asks. The constructor
 * subscribes to the event service's per-frame Update, where EventServiceOnUpdate turns the pulse
 * off once Time.time reaches the stored end time. Release drops that subscription and the Clicked
 * handlers before the base view is released.
 */
using System;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Shared.RandomButton
{
    /// <summary>
    /// Button of the tutorial HUD with a text of the caller's; it can pulse for some seconds to
    /// draw the eye.
    /// </summary>
    internal class RandomButtonView : View, IRandomButtonView
    {
        [Specify]
        private UIButtonAdv _button;

        [Specify]
        private TweenScale _pulse;

        private readonly IUnityEventService _eventService;
        /// <summary>
        /// Time.time value at which the pulse stops; it is only read while the pulse is enabled.
        /// </summary>
        private float _pulseEndTime;

        public RandomButtonView([Resource("Prefabs/View/Shared/RandomButton", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj,
            IUnityEventService eventService, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _eventService = eventService;
            _button.Clicked += OnClicked;
            // The pulse starts off and runs only after SetParameters is called with a positive
            // number of seconds.
            _pulse.enabled = false;
            _eventService.Update += EventServiceOnUpdate;
        }

        public event Action Clicked;

        /// <summary>
        /// Shows the text; with animationSeconds above 0 the button pulses for that long.
        /// </summary>
        public void SetParameters(string text, int animationSeconds = 0)
        {
            _button.Text = text;
            // Example: a call at Time.time 10 with 3 seconds gives an end time of 13. With 0
            // seconds the end time is now, but the tween stays off.
            _pulseEndTime = Time.time + animationSeconds;
            // Rewinding before enabling makes each pulse start from the tween's beginning rather
            // than from where the last one stopped.
            _pulse.ResetToBeginning();
            _pulse.enabled = animationSeconds > 0;
        }

        public void SetAnchor(AnchorAdvanced anchorAdvanced)
        {
            _button.Background.SetAnchorAdvanced(anchorAdvanced);
        }

        public override System.Collections.Generic.IList<IReleasable> Release()
        {
            // Without unsubscribing, the event service would keep calling into this released view
            // every frame.
            _eventService.Update -= EventServiceOnUpdate;
            Clicked = null;
            return base.Release();
        }

        private void EventServiceOnUpdate()
        {
            if (_pulse.enabled && Time.time >= _pulseEndTime)
            {
                _pulse.enabled = false;
                _pulse.ResetToBeginning();
            }
        }

        private void OnClicked()
        {
            // No handler may be attached, and Release sets the event to null, so it is checked
            // before being raised.
            if (Clicked != null)
            {
                Clicked();
            }
        }
    }
}
