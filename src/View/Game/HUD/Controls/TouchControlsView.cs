/*
 * Drives the touch HUD: a bottom-right button block and an injected joystick, whose events it
 * re-raises as its own. Readiness comes from two flags. The buttons widget's first onChange stores
 * its screen rect in DeadAreas[1], and the joystick's Ready stores its DeadArea in DeadAreas[0];
 * Ready fires once both are in. SetLeftHandMode and SetOffset clear the flags and re-arm both
 * sources, so callers wait for Ready again. Release restores zero offset and detaches from the
 * joystick.
 */
using System;
using System.Collections.Generic;
using Planet.Ads;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using static Planet.Tools.NGUIExtensions.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Game.HUD.Controls
{
    public abstract class TouchControlsView : View, ITouchControlsView
    {
        /// <summary>
        /// Controls is 4, so All is 5, and Ready is raised only when _readyFlags equals All.
        /// </summary>
        [Flags]
        private enum ReadyFlags
        {
            None = 0,
            Joystick = 1,
            Controls = 1 << 2,
            All = Joystick | Controls,
        }

        [Specify("BottomRightButtons")]
        private UIWidget _buttonsWidget;
        [Specify("Cross")]
        private UISprite _cross;
        [Specify("BottomRightButtons/2.FlyButton")]
        protected UIStateButton FlyButton;
        [Specify("BottomRightButtons/3.JumpButton")]
        protected UIIconButton JumpButton;
        [Specify("BottomRightButtons/1.SneakButton")]
        protected UIStateButton SneakButton;

        private readonly AnchorAdvanced _rightHanded;
        private bool _isSneakMode;
        private readonly Rect[] _deadAreas = new Rect[2];

        /// <summary>
        /// Set by the joystick's jump button; JoystickOnPositionChanged ends that press once the
        /// stick moves.
        /// </summary>
        private bool _joystickJumpState;
        private readonly AnchorAdvanced _leftHanded;
        private readonly AnchorAdvanced _originalAnchors;
        private ReadyFlags _readyFlags;

        protected TouchControlsView(
            [Resource("Prefabs/View/Game/HUD/Controls", ScenePath = "UI Root/Game",
                DontCreateDuplicates = true)] TestableGameObject obj,
            IJoystick joystick,
            IUIRootInheritor uiRootInheritor, ILocalizationService localizationService) : base(obj, localizationService)
        {
            Joystick = joystick;
            JumpButton.DisableClickSound();
            SneakButton.DisableClickSound();
            // _originalAnchors and _rightHanded refer to the same object, so SetVerticalOffset
            // always starts from the right-handed layout. WidgetHeight is read here, during
            // construction.
            _originalAnchors = _rightHanded = new AnchorAdvanced(uiRootInheritor.Transform,
                new[] {-87, -6, 6, WidgetHeight}, NGUIExtensions.AnchorRelative.BottomRight);
            _leftHanded = new AnchorAdvanced(uiRootInheritor.Transform, new[] {6, 87, 6, WidgetHeight},
                NGUIExtensions.AnchorRelative.BottomLeft);
            _buttonsWidget.SetAnchorAdvanced(_originalAnchors);

            _buttonsWidget.onChange += ButtonsWidgetOnChange;

            JumpButton.Clicked += JumpButtonOnClick;
            JumpButton.Pressed += JumpButtonOnPress;
            SneakButton.Clicked += SneakButtonOnClick;
            Joystick.JumpButtonClicked += JoystickOnJumpButtonClicked;
            Joystick.JumpButtonPressed += JoystickOnJumpButtonPressed;
            Joystick.PositionChanged += JoystickOnPositionChanged;
            // If the joystick has already laid out, this subscription runs JoystickOnReady
            // immediately.
            Joystick.Ready += JoystickOnReady;
        }

        protected virtual int WidgetHeight
        {
            get { return 226; }
        }

        public event Action JumpButtonClick;
        public event Action<bool> JumpButtonPress;
        public event Action<Vector2> PositionChanged;
        public event Action Ready;
        public event Action SneakButtonClick;

        public override void Close()
        {
            Joystick.Enabled = false;
            base.Close();
        }

        public Rect[] DeadAreas
        {
            get { return _deadAreas; }
        }

        public bool IsSneakMode
        {
            get { return _isSneakMode; }
            set
            {
                _isSneakMode = value;
                SneakButton.Active = value;
            }
        }

        public IJoystick Joystick { get; private set; }

        public ITransform JoystickJumpButton
        {
            get { return new UnityTransform(Joystick.JumpButton.gameObject); }
        }

        public ITransform RightJumpButton
        {
            get { return new UnityTransform(JumpButton.Background.transform.gameObject); }
        }

        public ITransform SneakButtonTransform
        {
            get { return new UnityTransform(SneakButton.Background.transform.gameObject); }
        }

        public UIWidget Widget
        {
            get { return _buttonsWidget; }
        }

        public void EnableCross(bool value)
        {
            _cross.gameObject.SetActive(value);
        }

        public void SetLeftHandMode(bool isLeftHand)
        {
            _readyFlags = ReadyFlags.None;
            if (isLeftHand)
            {
                _buttonsWidget.SetUnifiedAnchor(_leftHanded);
            }
            else
            {
                _buttonsWidget.SetUnifiedAnchor(_rightHanded);
            }
            _buttonsWidget.onChange += ButtonsWidgetOnChange;
            Joystick.SetLeftHandMode(isLeftHand);
            Joystick.Ready += JoystickOnReady;
        }

        public void SetOffset(int offset)
        {
            _readyFlags = ReadyFlags.None;
            Joystick.SetOffset(offset);
            // Joystick.SetOffset clears the joystick's DeadArea before Ready is subscribed, so
            // JoystickOnReady waits for the new layout rather than firing at once with the old
            // rect.
            Joystick.Ready += JoystickOnReady;
            _buttonsWidget.onChange += ButtonsWidgetOnChange;
            _buttonsWidget.SetVerticalOffset(_originalAnchors, offset);
        }

        /// <summary>
        /// Only the left-handed anchors are adjusted, in place: RightAbsolute is divided by
        /// buttonsScale and LeftAbsolute drops by the amount it shrank. Example: RightAbsolute 80
        /// at scale 2 becomes 40, and LeftAbsolute decreases by 40.
        /// </summary>
        public void SetScale(float buttonsScale, float joysticksScale)
        {
            _buttonsWidget.transform.localScale = Vector3.one / buttonsScale;
            Joystick.SetScale(joysticksScale);
            var _leftAbsolute = _leftHanded.RightAbsolute;
            _leftHanded.RightAbsolute = (int)(_leftHanded.RightAbsolute / buttonsScale);
            _leftHanded.LeftAbsolute = _leftHanded.LeftAbsolute - (Mathf.Abs(_leftAbsolute) - Mathf.Abs(_leftHanded.RightAbsolute));
        }

        public override void Show()
        {
            Joystick.Enabled = true;
            base.Show();
        }

        protected virtual void JoystickOnJumpButtonClicked()
        {
            OnJumpButtonClick();
        }

        private void JoystickOnJumpButtonPressed(bool state)
        {
            OnJoystickJumpPress(state);
        }

        protected virtual void JumpButtonOnClick()
        {
            OnJumpButtonClick();
        }

        private void JumpButtonOnPress(bool state)
        {
            OnJumpButtonPress(state);
        }

        protected virtual void SneakButtonOnClick()
        {
            OnSneakButtonClick();
        }

        /// <summary>
        /// Removes itself, so only the first change after each re-arm counts. The rect starts at
        /// the widget's screen position, spans its scaled width to the left and its height upward.
        /// </summary>
        private void ButtonsWidgetOnChange()
        {
            _buttonsWidget.onChange -= ButtonsWidgetOnChange;
            _readyFlags |= ReadyFlags.Controls;
            var buttonsSize = _buttonsWidget.GetVector2Scale(true);
            var position = _buttonsWidget.anchorCamera.WorldToScreenPoint(_buttonsWidget.transform.position);
            _deadAreas[1] = new Rect(position.x - buttonsSize.x, position.y, buttonsSize.x, buttonsSize.y);
            if (_readyFlags == ReadyFlags.All)
                OnReady();
        }

        /// <summary>
        /// Moving the stick off zero while its jump button is held reports a jump release before
        /// the new position.
        /// </summary>
        private void JoystickOnPositionChanged(Vector2 vector2)
        {
            if (_joystickJumpState && !vector2.Equals(Vector2.zero))
            {
                OnJoystickJumpPress(false);
            }

            if (PositionChanged != null)
                PositionChanged(vector2);
        }

        private void JoystickOnReady()
        {
            Joystick.Ready -= JoystickOnReady;
            _deadAreas[0] = Joystick.DeadArea;
            _readyFlags |= ReadyFlags.Joystick;
            if (_readyFlags == ReadyFlags.All)
                OnReady();
        }

        protected virtual void OnJumpButtonClick()
        {
            var handler = JumpButtonClick;
            if (handler != null) handler();
        }

        private void OnJumpButtonPress(bool state)
        {
            if (JumpButtonPress != null)
                JumpButtonPress(state);
        }

        /// <summary>
        /// Unlike OnJumpButtonPress, records the state so the next stick movement can end the
        /// press.
        /// </summary>
        private void OnJoystickJumpPress(bool state)
        {
            _joystickJumpState = state;
            if (JumpButtonPress != null)
                JumpButtonPress(state);
        }

        private void OnReady()
        {
            var handler = Ready;
            if (handler != null) handler();
        }

        private void OnSneakButtonClick()
        {
            if (SneakButtonClick != null)
                SneakButtonClick();
        }

        /// <summary>
        /// Both widgets return to offset 0 before the joystick handlers and this view's subscribers
        /// are dropped, so the joystick no longer calls into this view.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            Joystick.SetOffset(0);
            _buttonsWidget.SetVerticalOffset(_originalAnchors, 0);
            Joystick.Enabled = false;
            Joystick.JumpButtonClicked -= JoystickOnJumpButtonClicked;
            Joystick.JumpButtonPressed -= JoystickOnJumpButtonPressed;
            Joystick.PositionChanged -= JoystickOnPositionChanged;
            Joystick.Ready -= JoystickOnReady;
            PositionChanged = null;
            SneakButtonClick = null;
            Ready = null;
            JumpButtonPress = null;
            return base.Release();
        }
    }
}
