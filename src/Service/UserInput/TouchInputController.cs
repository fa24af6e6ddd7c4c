/*
 * Merges on-screen touch controls and finger gestures into one input controller. Look, select,
 * dig, build, drag and pinch events are forwarded by subscribing directly on the finger input
 * service. Joystick position, jump and sneak button events from the controls view are raised again
 * here as Move, FlyUp and SneakModeSet. Enable shows the view at once but turns on the finger
 * service and the Enabled gate only in a delayed action, while Disable clears both immediately.
 * FlyUp, FlyDown, FlyModeSet and SneakModeSet are dropped while Enabled is false; Move and Ready
 * are not.
 */
using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.View.Game.HUD.Controls;
using UnityEngine;
using Uniject;
using Uniject.Interface;
using Planet.View;

namespace Planet.Service.UserInput
{
    public class TouchInputController : ITouchInputController
    {
        private readonly ITouchControlsView _controlsView;
        private readonly IDelayedStartLauncher _delayedStartLauncher;
        /// <summary>
        /// Holds the latest Enable or Disable request and is set at once, whereas Enabled only
        /// becomes true inside the delayed action. The two differ for the length of that delay.
        /// </summary>
        private bool _enabled;

        public TouchInputController(IControlsView controlsView, IDelayedStartLauncher delayedStartLauncher, IFingerInputService fingerInputService)
        {
            // The explicit cast throws InvalidCastException if the supplied view is not an
            // ITouchControlsView.
            _controlsView = (ITouchControlsView)controlsView;
            _delayedStartLauncher = delayedStartLauncher;

            _controlsView.PositionChanged += ControlsViewOnPositionChanged;
            _controlsView.SneakButtonClick += ControlsViewOnSneakButtonClick;
            // The Ready handler removes itself when it runs. SetLeftHandMode and SetOffset add it
            // again, so the next Ready after a layout change recomputes the dead areas.
            _controlsView.Ready += ControlsViewOnReady;
            _controlsView.JumpButtonPress += ControlsViewOnJumpButtonPress;

            FingerInputService = fingerInputService;
            // Subscribed at construction and paired with Unsubscribe in Release.
            FingerInputService.Subscribe();
        }

        /// <summary>
        /// Handlers go straight onto FingerInputService, so these events are not filtered by this
        /// class's Enabled gate.
        /// </summary>
        public event Action<Vector3> Look
        {
            add { FingerInputService.Look += value; }
            remove { FingerInputService.Look -= value; }
        }

        public event Action<bool, Vector2> Select
        {
            add { FingerInputService.Select += value; }
            remove { FingerInputService.Select -= value; }
        }

        public event Action DigStop
        {
            add { FingerInputService.DigStop += value; }
            remove { FingerInputService.DigStop -= value; }
        }

        public event Action<Vector2> Build
        {
            add { FingerInputService.Build += value; }
            remove { FingerInputService.Build -= value; }
        }

        public event Action<Vector2> DragBegin
        {
            add { FingerInputService.DragBegin += value; }
            remove { FingerInputService.DragBegin -= value; }
        }

        public event Action<Vector2, DigEventArgs> Dig
        {
            add { FingerInputService.Dig += value; }
            remove { FingerInputService.Dig -= value; }
        }

        public event Action<Vector2> DigStart
        {
            add { FingerInputService.DigStart += value; }
            remove { FingerInputService.DigStart -= value; }
        }

        public event Action<Vector2> DragMove
        {
            add { FingerInputService.DragMove += value; }
            remove { FingerInputService.DragMove -= value; }
        }

        public event Action<Vector2> DragEnd
        {
            add { FingerInputService.DragEnd += value; }
            remove { FingerInputService.DragEnd -= value; }
        }

        public event Action<Vector2, float> PinchMove
        {
            add { FingerInputService.PinchMove += value; }
            remove { FingerInputService.PinchMove -= value; }
        }

        public event Action PinchBegin
        {
            add { FingerInputService.PinchBegin += value; }
            remove { FingerInputService.PinchBegin -= value; }
        }

        public event Action PinchEnd
        {
            add { FingerInputService.PinchEnd += value; }
            remove { FingerInputService.PinchEnd -= value; }
        }

        /// <summary>
        /// Unlike the forwarded events above, these are raised by this class or by subclasses
        /// through the protected On methods.
        /// </summary>
        public event Action<bool> FlyDown;

        public event Action<bool> FlyModeSet;

        public event Action<bool> FlyUp;

        public event Action<Vector2> Move;

        public event Action Ready;

        public event Action<bool> SneakModeSet;

        protected IFingerInputService FingerInputService { get; set; }

        protected bool Enabled { get; private set; }

        public virtual IList<IReleasable> Release()
        {
            FingerInputService.Unsubscribe();
            // The view is returned for the caller to release rather than released here. The cast
            // throws if the view is not IReleasable.
            return new List<IReleasable>{ (IReleasable)_controlsView };
        }

        public void SetChatDeadAreaEnabled(bool state)
        {
            FingerInputService.SetChatDeadAreaEnabled(state);
        }

        public void Disable()
        {
            _enabled = false;
            Enabled = false;
            // Clearing _enabled first means a delayed action still pending from an earlier Enable
            // sees false and does nothing.
            FingerInputService.StopController();
            ((IView)_controlsView).Close();
        }

        public void Enable()
        {
            _enabled = true;
            // Example: Enable followed by Disable before the action runs sets _enabled true, then
            // false. The action then skips its body, leaving FingerInputService and Enabled off
            // even though Enable was called.
            _delayedStartLauncher.PerformAction(() =>
            {
                if (_enabled)
                {
                    FingerInputService.Enabled = true;
                    Enabled = true;
                }
            }, 50L, true, false);
            ((IView)_controlsView).Show();
        }

        public void FinishDig(float elapsedTime)
        {
            FingerInputService.FinishDig(elapsedTime);
        }

        public void InitializeRotationAngle(Vector2 angle)
        {
            FingerInputService.InitializeRotationAngle(angle);
        }

        public void SetControlsDeadAreas(IEnumerable<Rect> rects)
        {
            FingerInputService.SetControlsDeadAreas(rects);
        }

        public void SetDeadAreas(List<Rect> rects, Rect chatDropdownRect)
        {
            FingerInputService.SetDeadAreas(rects);
            // Only the list goes to the finger service; the chat dropdown rect becomes the
            // joystick's exclusion area.
            _controlsView.Joystick.SetExclusionArea(chatDropdownRect);
        }

        public void SetIsNewBlockSelected(bool isNewBlock)
        {
            FingerInputService.SetIsNewBlockSelected(isNewBlock);
        }

        public void SetJoystickVisibility(bool isVisible)
        {
            _controlsView.Joystick.Visible = isVisible;
        }

        public void SetLeftHandMode(bool isLeftHand)
        {
            _controlsView.SetLeftHandMode(isLeftHand);
            // Here the Ready handler is re-added after the layout call; SetOffset adds it before
            // its call.
            _controlsView.Ready += ControlsViewOnReady;
        }

        public void SetOffset(int offset)
        {
            _controlsView.Ready += ControlsViewOnReady;
            _controlsView.SetOffset(offset);
        }

        public void SetScale(float buttonsScale, float joysticksScale)
        {
            _controlsView.SetScale(buttonsScale, joysticksScale);
        }

        public void SetUsingMode(bool isUsing = false)
        {
            FingerInputService.SetUsingMode(isUsing);
        }

        private void ControlsViewOnJumpButtonPress(bool state)
        {
            OnFlyUp(state);
        }

        private void ControlsViewOnPositionChanged(Vector2 vector2)
        {
            OnMove(vector2);
        }

        private void ControlsViewOnReady()
        {
            // Removing the handler first makes it fire once per subscription. Dead areas reach the
            // finger service before Ready is raised, so Ready listeners see them already applied.
            _controlsView.Ready -= ControlsViewOnReady;
            SetControlsDeadAreas(_controlsView.DeadAreas);
            OnReady();
        }

        private void ControlsViewOnSneakButtonClick()
        {
            // The view's sneak flag flips even while Enabled is false; only the event is
            // suppressed in that case.
            _controlsView.IsSneakMode = !_controlsView.IsSneakMode;
            OnSneakModeSet(_controlsView.IsSneakMode);
        }

        protected void OnFlyDown(bool state)
        {
            // These gated events fire only after the delayed Enable action has run and before the
            // next Disable.
            if (!Enabled)
            {
                return;
            }
            var handler = FlyDown;
            if (handler != null) handler(state);
        }

        protected void OnFlyModeSet(bool isFlyMode)
        {
            if (!Enabled)
            {
                return;
            }
            var handler = FlyModeSet;
            if (handler != null) handler(isFlyMode);
        }

        private void OnFlyUp(bool state)
        {
            if (!Enabled)
            {
                return;
            }

            var handler = FlyUp;
            if (handler != null) handler(state);
        }

        /// <summary>
        /// Not gated by Enabled, so joystick movement is reported even while the controller is
        /// disabled.
        /// </summary>
        protected void OnMove(Vector2 vector2)
        {
            var handler = Move;
            if (handler != null) handler(vector2);
        }

        protected virtual void OnReady()
        {
            var handler = Ready;
            if (handler != null) handler();
        }

        protected virtual void OnSneakModeSet(bool isSneakMode)
        {
            if (!Enabled)
            {
                return;
            }
            var handler = SneakModeSet;
            if (handler != null) handler(isSneakMode);
        }
    }
}
