/*
 * Turns raw touch and keyboard callbacks into one set of game input events (look, move, select,
 * dig, build, fly, sneak and zoom) for the rest of the game to subscribe to. Touch events arrive
 * at the private InputControllerOn* and TouchInputControllerOn* handlers, which filter or adjust
 * them. They leave through the protected virtual On* hooks, which raise the public events, and
 * derived classes override those hooks to add behaviour. In split control mode every action is
 * aimed at the screen centre, and a time-controller tick keeps re-selecting that point; outside
 * split mode, drag gestures drive selection. Shared moving, flying and zooming flags let these
 * handlers block each other: pinch zoom is suppressed while moving or flying, and look is
 * suppressed while zooming.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Game;
using Planet.Model.Options;
using Planet.Service.Benchmark;
using Planet.Service.Singleplayer.ActionProcessor;
using Planet.Service.Tools;
using Planet.Service.UserInput.Benchmark;
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Service.UserInput
{
    public abstract class UserInputService : IUserInputService, IReleasable
    {
        /// <summary>
        /// Computed once, when the type is first initialised, from the screen size at that moment.
        /// Split-mode actions and the tick selection all target this point.
        /// </summary>
        private static readonly Vector2 ScreenCenter = new Vector2(Screen.width * .5f, Screen.height * .5f);

        /// <summary>
        /// Converts accumulated pinch delta into zoom steps, one step per tenth of the screen
        /// diagonal. On a 1920x1080 screen, (192,108) has a magnitude of about 220.3, so this
        /// factor is about 0.00454 and a step boundary lies at every multiple of about 220 in the
        /// running pinch total.
        /// </summary>
        private readonly float _touchZoomActivationThreshold = 1 / (new Vector2(Screen.width, Screen.height) * TouchZoomSensitivity).magnitude;

        protected readonly IInputServiceFactory InputServiceFactory;
        protected readonly IOptions Options;
        protected readonly IToolsService ToolsService;
        protected readonly IGenericFactory<ITouchInputController> TouchInputControllerFactory;
        
        /// <summary>
        /// Created by RegisterKeyboardController. Enable and Disable use it without a null check,
        /// so that method must run before either of them.
        /// </summary>
        protected IKeyboardInputService KeyboardInputService;


        /// <summary>
        /// Last applied hand mode; SetLeftHandMode ignores calls that would not change it.
        /// </summary>
        private bool _isLeftHand;
        /// <summary>
        /// Records whether this instance is subscribed to the time-controller tick, so
        /// SetSplitControlMode never adds the handler twice.
        /// </summary>
        private bool _isSplitControlMode;
        private bool _processControlPress;

        /// <summary>
        /// Read by the shift handlers to choose between flying down and sneaking, and updated by
        /// OnFlyModeSet.
        /// </summary>
        protected bool FlyMode;
        /// <summary>
        /// Position of the current selection, or null when nothing is selected. OnMove re-sends it,
        /// and deselects, Disable and leaving split mode clear it.
        /// </summary>
        private Vector2? _selectPosition;

        /// <summary>
        /// Set only when a pinch begins while neither moving nor flying. While it is true, look
        /// input is dropped.
        /// </summary>
        private bool _isZooming;
        /// <summary>
        /// True while the move input is non-zero. It blocks both pinch start and zoom.
        /// </summary>
        private bool _isMoving;
        private float _zoomDeltaTotal;
        private const float TouchZoomSensitivity = .1f;
        /// <summary>
        /// Truncated zoom step index last seen. A Zoom is considered only when this index changes.
        /// </summary>
        private int _prevZoomActivationValue;
        /// <summary>
        /// Written by both fly up and fly down, so it holds whichever of them was reported last.
        /// </summary>
        private bool _isFlying;

        protected abstract ITouchInputController TouchInputController { get; }

        public abstract void RegisterTouchInputController();

        /// <summary>
        /// The fields must be assigned before SetSplitControlMode runs, because it uses
        /// ToolsService. Since the split flag starts false, a false option makes that call a no-op,
        /// and a true option subscribes to the tick.
        /// </summary>
        protected UserInputService(IInputServiceFactory inputServiceFactory, IOptions options,IToolsService toolsService, IGenericFactory<ITouchInputController> touchInputControllerFactory)
        {
            InputServiceFactory = inputServiceFactory;
            Options = options;
            ToolsService = toolsService;
            TouchInputControllerFactory = touchInputControllerFactory;
            
            SetSplitControlMode(Options.IsSplitControlMode);

            FlyMode = Options.IsFlying;
        }

        /// <summary>
        /// Runs on every time-controller tick while in split mode. When input is enabled, it
        /// selects the screen centre through InputControllerOnSelect, which also stores the centre
        /// as the select position.
        /// </summary>
        protected virtual void TimeControllerOnTick()
        {
            if (!Enabled)
            {
                return;
            }

            InputControllerOnSelect(true,ScreenCenter);
        }

        public bool Enabled { get; private set; }

        public void SetOffset(int offset)
        {
            if (TouchInputController != null)
            {
                TouchInputController.SetOffset(offset);
            }
        }

        public void ShowView()
        {
            if (TouchInputController != null)
            {
                TouchInputController.Enable();
            }
        }

        public void SetUseMode(bool isUsing = false)
        {
            if (TouchInputController != null)
            {
                TouchInputController.SetUsingMode(isUsing);
            }
        }

        /// <summary>
        /// Acts only on a real change, so repeated calls with the same value cannot stack tick
        /// handlers.
        /// </summary>
        public void SetSplitControlMode(bool isSplitControlMode)
        {
            if (_isSplitControlMode == isSplitControlMode)
            {
                return;
            }

            if (isSplitControlMode)
            {
                ToolsService.TimeController.Tick += TimeControllerOnTick;
            }
            else
            {
                ToolsService.TimeController.Tick -= TimeControllerOnTick;
                // Leaving split mode clears the centre selection so no stale highlight remains.
                // This calls OnSelect directly, so _selectPosition is cleared here as well.
                _selectPosition = null;
                OnSelect(false, Vector3.zero);
            }

            _isSplitControlMode = isSplitControlMode;
        }

        public void SetScale(float buttonsScale, float joysticksScale)
        {
            if (TouchInputController != null)
            {
                TouchInputController.SetScale(buttonsScale, joysticksScale);
            }
        }

        public void InitializeRotationAngle(Vector2 angle)
        {
            if (TouchInputController != null)
            {
                TouchInputController.InitializeRotationAngle(angle);
            }
        }

        public void SetChatDeadAreaEnabled(bool state)
        {
            if(TouchInputController != null)
            {
                TouchInputController.SetChatDeadAreaEnabled(state);
            }
        }

        /// <summary>
        /// Enabled is cleared and the stored selection is dropped before the split-mode deselect.
        /// After that, later ticks do nothing and OnMove has nothing to re-send. The deselect goes
        /// through InputControllerOnSelect, which substitutes the screen centre for the zero
        /// vector.
        /// </summary>
        public void Disable()
        {
            TouchInputController.Disable();
            Enabled = false;
            _selectPosition = null;

            if (_isSplitControlMode)
            {
                InputControllerOnSelect(false, Vector3.zero);
            }

            KeyboardInputService.Disable();
            OnUserInputStateChanged(false);
        }

        /// <summary>
        /// Nothing is resubscribed here. The split-mode tick starts selecting again only because it
        /// checks Enabled.
        /// </summary>
        public void Enable()
        {
            TouchInputController.Enable();
            Enabled = true;
            KeyboardInputService.Enable();
            OnUserInputStateChanged(true);
        }

        /// <summary>
        /// Hooks every touch event to its handler and then raises Registered.
        /// UnregisterTouchInputController removes the same set of handlers, so the two lists must
        /// stay in step.
        /// </summary>
        protected virtual void Subscribe()
        {
            TouchInputController.Look += TouchInputControllerOnLook;
            TouchInputController.Select += InputControllerOnSelect;
            TouchInputController.Dig += InputControllerOnDig;
            TouchInputController.DigStart += InputControllerOnDigStart;
            TouchInputController.DigStop += InputControllerOnDigStop;
            TouchInputController.Build += InputControllerOnBuild;
            TouchInputController.DragBegin += InputControllerOnDragBegin;
            TouchInputController.DragEnd += InputControllerOnDragEnd;
            TouchInputController.DragMove += InputControllerOnDragMove;
            TouchInputController.PinchMove += InputControllerOnPinchMove;
            TouchInputController.PinchBegin += InputControllerOnPinchBegin;
            TouchInputController.PinchEnd += InputControllerOnPinchEnd;
            TouchInputController.FlyUp += OnFlyUp;
            TouchInputController.Move += InputControllerOnMove;
            TouchInputController.SneakModeSet += OnSneakModeSet;
            TouchInputController.Ready += TouchInputControllerOnReady;
            TouchInputController.FlyModeSet += OnFlyModeSet;

            OnRegistered();
        }

        /// <summary>
        /// Raises at most one Zoom per call, even if the delta crosses several step boundaries. The
        /// int cast truncates toward zero, so step 0 spans about -220 to +220 on a 1080p screen,
        /// and the first Zoom needs a full step in either direction. The zoom direction comes from
        /// this call's delta sign, not from the total.
        /// </summary>
        private void InputControllerOnPinchMove(Vector2 position, float delta)
        {
            _zoomDeltaTotal += delta;

            if ((int)(_zoomDeltaTotal * _touchZoomActivationThreshold) == _prevZoomActivationValue)
            {
                return;
            }

            _prevZoomActivationValue = (int)(_zoomDeltaTotal * _touchZoomActivationThreshold);
            OnZoom(delta > 0);
        }

        /// <summary>
        /// A pinch that starts while moving or flying leaves _isZooming false, so look keeps
        /// working. Pinch moves still update the step index, but OnZoom discards them while the
        /// block lasts.
        /// </summary>
        private void InputControllerOnPinchBegin()
        {
            if (_isMoving || _isFlying)
            {
                return;
            }

            _isZooming = true;
            _zoomDeltaTotal = 0;
            _prevZoomActivationValue = 0;
        }

        /// <summary>
        /// Resets the accumulator and the step index so the next pinch starts from zero, and lets
        /// look input through again.
        /// </summary>
        private void InputControllerOnPinchEnd()
        {
            _zoomDeltaTotal = 0;
            _prevZoomActivationValue = 0;
            _isZooming = false;
        }

        public virtual void UnregisterTouchInputController()
        {
            TouchInputController.Look -= TouchInputControllerOnLook;
            TouchInputController.Select -= InputControllerOnSelect;
            TouchInputController.Dig -= InputControllerOnDig;
            TouchInputController.DigStart -= InputControllerOnDigStart;
            TouchInputController.DigStop -= InputControllerOnDigStop;
            TouchInputController.Build -= InputControllerOnBuild;
            TouchInputController.DragBegin -= InputControllerOnDragBegin;
            TouchInputController.DragEnd -= InputControllerOnDragEnd;
            TouchInputController.DragMove -= InputControllerOnDragMove;
            TouchInputController.PinchMove -= InputControllerOnPinchMove;
            TouchInputController.PinchBegin -= InputControllerOnPinchBegin;
            TouchInputController.PinchEnd -= InputControllerOnPinchEnd;
            TouchInputController.FlyUp -= OnFlyUp;
            TouchInputController.Move -= InputControllerOnMove;
            TouchInputController.SneakModeSet -= OnSneakModeSet;
            TouchInputController.Ready -= TouchInputControllerOnReady;
            TouchInputController.FlyModeSet -= OnFlyModeSet;
        }

        public void SetJoystickVisibility(bool isVisible)
        {
            if (TouchInputController != null)
            {
                TouchInputController.SetJoystickVisibility(isVisible);
            }
        }

        /// <summary>
        /// Only Escape is hooked here. The method is virtual, so a derived class can hook further
        /// keys.
        /// </summary>
        public virtual void RegisterKeyboardController()
        {
            KeyboardInputService = InputServiceFactory.CreateKeyboardInputService();
            KeyboardInputService.EscapePressed += KeyboardInputServiceOnEscapePressed;
        }

        public virtual void UnregisterKeyboardController()
        {
            KeyboardInputService.EscapePressed -= KeyboardInputServiceOnEscapePressed;
        }

        protected virtual void KeyboardInputServiceSpaceDoublePressed()
        {
            OnFlyModeSet(FlyMode);
        }

        private void KeyboardInputServiceOnEscapePressed()
        {
            var handler = EscapePressed;
            if (handler != null) handler();
        }

        public void FinishDig(float elapsedTime)
        {
            if (TouchInputController != null)
            {
                TouchInputController.FinishDig(elapsedTime);
            }
        }

        public void SetIsNewBlockSelected(bool isNewBlock)
        {
            if (TouchInputController != null)
            {
                TouchInputController.SetIsNewBlockSelected(isNewBlock);
            }
        }

        public void SetDeadAreas(List<Rect> rects, Rect chatDropdownRect)
        {
            if (TouchInputController != null)
            {
                TouchInputController.SetDeadAreas(rects, chatDropdownRect);
            }
        }

        /// <summary>
        /// Re-adds the Ready handler, which removes itself when it fires. The next Ready from the
        /// controller after a hand switch is therefore forwarded once.
        /// </summary>
        public void SetLeftHandMode(bool isLeftHand)
        {
            if (_isLeftHand == isLeftHand)
            {
                return;
            }

            _isLeftHand = isLeftHand;

            if (TouchInputController != null)
            {
                TouchInputController.SetLeftHandMode(isLeftHand);
                TouchInputController.Ready += TouchInputControllerOnReady;
            }
        }

        /// <summary>
        /// Shift means descend while flying and sneak otherwise. FlyMode is checked separately on
        /// press and on release.
        /// </summary>
        protected virtual void KeyboardInputServiceOnLeftShiftPressed()
        {
            if (FlyMode)
            {
                OnFlyDown(true);
            }
            else
            {
                OnSneakModeSet(true);
            }
        }

        protected virtual void KeyboardInputServiceOnLeftShiftReleased()
        {
            if (FlyMode)
            {
                OnFlyDown(false);
            }
            else
            {
                OnSneakModeSet(false);
            }
        }

        /// <summary>
        /// Drags drive selection only outside split mode; in split mode the tick owns selection and
        /// drags are ignored here. Starting a drag ends any dig in progress, and ending it also
        /// clears the selection.
        /// </summary>
        private void InputControllerOnDragBegin(Vector2 position)
        {
            if (!_isSplitControlMode)
            {
                OnDigStop();
            }
        }

        private void InputControllerOnDragEnd(Vector2 position)
        {
            if (!_isSplitControlMode)
            {
                OnSelect(false, Vector2.zero);
                OnDigStop();
            }
        }

        /// <summary>
        /// Calls OnSelect directly, unlike InputControllerOnSelect, so _selectPosition is not
        /// updated and OnMove does not repeat drag positions.
        /// </summary>
        private void InputControllerOnDragMove(Vector2 position)
        {
            if (!_isSplitControlMode)
            {
                OnSelect(true, position);
            }
        }

        private void InputControllerOnDigStop()
        {
            OnDigStop();
        }


        /// <summary>
        /// Removes itself before forwarding, so each subscription added by Subscribe or
        /// SetLeftHandMode produces a single Ready event.
        /// </summary>
        protected void TouchInputControllerOnReady()
        {
            TouchInputController.Ready -= TouchInputControllerOnReady;
            OnReady();
        }

        private void KeyboardInputServiceOnSpacePressed()
        {
            OnFlyUp(true);
        }

        private void KeyboardInputServiceOnSpaceReleased()
        {
            OnFlyUp(false);
        }

        /// <summary>
        /// In split mode the finger position is replaced by the screen centre, so building targets
        /// that point rather than the touch point. The dig and dig-start handlers below do the
        /// same.
        /// </summary>
        private void InputControllerOnBuild(Vector2 fingerPosition)
        {
            if (_isSplitControlMode)
            {
                fingerPosition = ScreenCenter;
            }
            OnBuild(fingerPosition);
        }

        private void InputControllerOnDig(Vector2 fingerPosition, DigEventArgs eventArgs)
        {
            if(_isSplitControlMode)
            {
                fingerPosition = ScreenCenter;
            }
            OnDig(fingerPosition, eventArgs);
        }

        private void InputControllerOnDigStart(Vector2 fingerPosition)
        {
            if (_isSplitControlMode)
            {
                fingerPosition = ScreenCenter;
            }
            OnDigStart(fingerPosition);
        }

        /// <summary>
        /// Look is dropped while a pinch zoom is active, so a pinch does not also turn the view.
        /// With InvertYAxis, only the x Euler angle is negated: (10, 30, 0) becomes (-10, 30, 0).
        /// </summary>
        private void TouchInputControllerOnLook(Vector3 rotation)
        {
            if(_isZooming)
            {
                return;
            }

            if (Options.InvertYAxis)
            {
                rotation = new Vector3(-rotation.x, rotation.y, rotation.z);
            }

            OnLook(Quaternion.Euler(rotation));
        }

        /// <summary>
        /// _isMoving is updated before the Enabled check, so zoom blocking follows the stick even
        /// while input is disabled. Only enabled input is forwarded.
        /// </summary>
        private void InputControllerOnMove(Vector2 position)
        {
            _isMoving = position != Vector2.zero;

            if (!Enabled)
            {
                return;
            }

            OnMove(position);
        }

        /// <summary>
        /// Stores the position after any split-mode substitution, so OnMove repeats the point that
        /// was actually selected. A deselect clears it.
        /// </summary>
        private void InputControllerOnSelect(bool state, Vector2 fingerPosition)
        {
            if (_isSplitControlMode)
            {
                fingerPosition = ScreenCenter;
            }

            _selectPosition = state ? fingerPosition : (Vector2?)null;
            OnSelect(state, fingerPosition);
        }

        private void OnUserInputStateChanged(bool state)
        {
            if (UserInputStateChanged != null)
            {
                UserInputStateChanged(state);
            }
        }

        #region handlers
        
        protected void OnRegistered()
        {
            if (Registered != null)
            {
                Registered();
            }
        }

        protected virtual void OnFlyDown(bool state)
        {
            _isFlying = state;
            var handler = FlyDown;
            if (handler != null) handler(state);
        }

        protected virtual void OnSneakModeSet(bool isSneakMode)
        {
            var handler = SneakModeSet;
            if (handler != null) handler(isSneakMode);
        }

        protected virtual void OnReady()
        {
            var handler = Ready;
            if (handler != null) handler();
        }

        protected virtual void OnLook(Quaternion rotation)
        {
            var handler = Look;
            if (handler != null) handler(rotation);
        }

        protected virtual void OnSelect(bool state, Vector2 fingerPosition)
        {
            var handler = Select;
            if (handler != null) handler(state, fingerPosition);
        }

        /// <summary>
        /// Repeats the stored select before forwarding the move, so Select listeners see that point
        /// again on every move step. Nothing is repeated once the position has been cleared.
        /// </summary>
        protected virtual void OnMove(Vector2 position)
        {
            if (_selectPosition != null)
            {
                OnSelect(true, _selectPosition.Value);
            }

            var handler = Move;
            if (handler != null) handler(position);
        }

        protected virtual void OnDigStop()
        {
            var handler = DigStop;
            if (handler != null) handler();
        }

        /// <summary>
        /// FlyMode is updated before the event, so handlers and the next shift press already see
        /// the new mode.
        /// </summary>
        protected virtual void OnFlyModeSet(bool isFlyMode)
        {
            FlyMode = isFlyMode;
            var handler = FlyModeSet;
            if (handler != null) handler(isFlyMode);
        }

        protected virtual void OnDigStart(Vector2 fingerPosition)
        {
            var handler = DigStart;
            if (handler != null) handler(fingerPosition);
        }

        /// <summary>
        /// Dig and Build are Func events, and the ProcessBlockResult their listeners return is
        /// discarded here.
        /// </summary>
        protected virtual void OnDig(Vector2 fingerPosition, DigEventArgs eventArgs)
        {
            var handler = Dig;
            if (handler != null) handler(fingerPosition, eventArgs);
        }

        protected virtual void OnBuild(Vector2 fingerPosition)
        {
            var handler = Build;
            if (handler != null) handler(fingerPosition);
        }

        protected virtual void OnFlyUp(bool state)
        {
            _isFlying = state;
            var handler = FlyUp;
            if (handler != null) handler(state);
        }

        /// <summary>
        /// Steps crossed while moving or flying still advance the step index in
        /// InputControllerOnPinchMove; only the event is withheld here.
        /// </summary>
        protected virtual void OnZoom(bool isZoomIn)
        {
            if (_isMoving || _isFlying)
            {
                return;
            }

            var handler = Zoom;
            if (handler != null) handler(isZoomIn);
        }
        #endregion

        #region event handlers

        public event Action<bool> FlyUp;

        public event Action<Quaternion> Look;

        public event Action<Vector2> Move;

        public event Action Ready;

        public event Action<bool> SneakModeSet;

        public event Func<Vector2, DigEventArgs,ProcessBlockResult> Dig;

        public event Action<Vector2> DigStart;

        public event Action DigStop;

        public event Action<bool, Vector2> Select;

        public event Func<Vector2, ProcessBlockResult> Build;

        public event Action<bool> FlyDown;

        public event Action<bool> FlyModeSet;

        public event Action Registered;

        public event Action EscapePressed;

        public event Action<bool> UserInputStateChanged;

        public event Action<bool> Zoom;

        /// <summary>
        /// The cast throws InvalidCastException if the controller does not implement IReleasable. A
        /// List is returned so that overrides can append to it.
        /// </summary>
        public virtual IList<IReleasable> Release()
        {
            return new List<IReleasable> { (IReleasable)TouchInputController };
        }

        #endregion

    }
}
