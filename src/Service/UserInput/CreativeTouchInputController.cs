/*
 * Adds the creative fly and sneak buttons to the base touch controller. The fly button toggles the
 * view's fly mode and reports the new state through OnFlyModeSet, and a sneak press or release is
 * forwarded as OnFlyDown. Release detaches both button handlers before the base release.
 */
using System.Collections.Generic;
using Planet.Controller;
using Planet.View.Game.HUD.Controls;
using Uniject.Interface;

namespace Planet.Service.UserInput
{
    public class CreativeTouchInputController : TouchInputController, ICreativeTouchInputController
    {
        public CreativeTouchInputController(IControlsView controlsView, 
			IDelayedStartLauncher delayedStartLauncher, IFingerInputService fingerInputService)
            : base(controlsView, delayedStartLauncher, fingerInputService)
        {
            // The view passed in must implement ICreativeControlsView, otherwise construction
            // throws on this cast.
            _creativeControlsView = (ICreativeControlsView)controlsView;
            _creativeControlsView.FlyButtonClick += ControlsViewOnFlyButtonClick;
            _creativeControlsView.SneakButtonPress += ControlsViewOnSneakButtonPress;
        }

        public void SetFlyMode(bool flyMode)
        {
            _creativeControlsView.IsFlyMode = flyMode;
        }

        private void ControlsViewOnFlyButtonClick()
        {
            // The fly state is kept on the view, so the toggle and the report read the same value.
            _creativeControlsView.IsFlyMode = !_creativeControlsView.IsFlyMode;
            OnFlyModeSet(_creativeControlsView.IsFlyMode);
        }

        private void ControlsViewOnSneakButtonPress(bool state)
        {
            OnFlyDown(state);
        }

        public override IList<IReleasable> Release() 
        {
            _creativeControlsView.FlyButtonClick -= ControlsViewOnFlyButtonClick;
            _creativeControlsView.SneakButtonPress -= ControlsViewOnSneakButtonPress;
            return base.Release();
        }

        private readonly ICreativeControlsView _creativeControlsView;
    }
}
