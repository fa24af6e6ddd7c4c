/*
 * Turns touches and five on-screen buttons into a two-axis input vector in the range -1..1. Finger
 * callbacks claim one finger that lands inside the stick's circle, then normalise each of its
 * positions against the stored centre and radius. ChangePosition raises PositionChanged only when
 * the value differs. Direction buttons write unit vectors directly and block finger updates while
 * held. Each anchor change re-arms the widget's onChange, whose handler records DeadArea and
 * raises Ready; offset and scale changes recompute the centre, radius and start rectangle.
 */
using System;
using System.Collections.Generic;
using Planet.Ads;
using Planet.Enums.View;
using Planet.Model.Options;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.HUD.Controls
{
    public class Joystick : TestableComponent, IJoystick
    {
        private const float TransparencyLevel = 0.6f;
        [Specify("Background")]
        private UISprite _background;
        [Specify("Buttons/3.BackwardButton")]
        private UIButtonAdv _backwardButton;
        [Specify("Buttons/1.CenterButton")]
        private UIButtonAdv _centerButton;
        [Specify("Buttons/1.CenterButton/Circle")]
        private UISprite _centerButtonSprite;
        [Specify("CrossBackground")]
        private UISprite _crossBackground;
        [Specify("Buttons/2.ForwardButton")]
        private UIButtonAdv _forwardButton;
        [Specify("Buttons/4.LeftButton")]
        private UIButtonAdv _leftButton;
        [Specify("Buttons/5.RightButton")]
        private UIButtonAdv _rightButton;
        [Specify]
        private UIWidget _widget;
        [Specify("Buttons/1.CenterButton")]
        private BoxCollider _centerButtonBoxCollider;

        /// <summary>
        /// Four anchor values handed to SetUnifiedAnchor: the left-handed set is used relative to
        /// the bottom-right corner and the right-handed set relative to the bottom-left. SetScale
        /// rewrites the first two left-handed entries in place.
        /// </summary>
        private readonly int[] _leftHanded = {-275, -1, 1, 275};
        private readonly int[] _rightHanded = { 1, 275, 1, 275 };

        /// <summary>
        /// Centre and radius in screen pixels, set by CalculateStartLimit; UpdatePosition measures
        /// every point against them.
        /// </summary>
        private Vector2 _center;
        private readonly IOptions _options;
        private float _radius;
        private readonly List<UISprite> _uiSprites;
        /// <summary>
        /// Index of the finger driving the stick, or -1 when none; while one is held, other fingers
        /// going down are ignored.
        /// </summary>
        private int _finger = -1;
        /// <summary>
        /// True while a direction or centre button is held; UpdatePosition returns early while it
        /// is set, so button input wins over finger input.
        /// </summary>
        private bool _buttonPressed;
        private bool _visible = true;
        private readonly IUIRootInheritor _uiRootInheritor;
        private readonly AnchorAdvanced _originalAnchors;
        private Rect _exclusionArea;
        /// <summary>
        /// Last offset, kept so SetScale can rebuild StartLimit at the same height.
        /// </summary>
        private int _offset;

        /// <summary>
        /// CalculateStartLimit runs here with no offset, so the first finger down is tested against
        /// a square at the screen's bottom-left. The right-handed anchors are recorded as the base
        /// that SetOffset shifts from.
        /// </summary>
        public Joystick([Resource("Prefabs/View/Game/HUD/Joystick", ScenePath = "UI Root/Game")] TestableGameObject obj,
                         IOptions options,
                         IUIRootInheritor uiRootInheritor,
                         IFingerGesturesWrapper fingerGesturesWrapper)
            : base(obj)
        {
            this.SetLocalScale(1);
            _uiRootInheritor = uiRootInheritor;
            _options = options;

            fingerGesturesWrapper.FingerDown += FingerGesturesOnFingerDown;
            fingerGesturesWrapper.FingerUp += FingerGesturesOnFingerUp;
            fingerGesturesWrapper.FingerMove += FingerGesturesOnFingerMove;
            fingerGesturesWrapper.FingerStationary += FingerGesturesOnFingerStationary;

            _centerButton.Clicked += OnJumpButtonClicked;
            _centerButton.Pressed += OnJumpButtonPressed;
            _centerButton.Pressed += state => ButtonOnPress(state, JoystickButton.Center);
            _centerButton.Dragged += ButtonOnDrag;

            _forwardButton.Pressed += state => ButtonOnPress(state, JoystickButton.Forward);
            _forwardButton.Dragged += ButtonOnDrag;

            _backwardButton.Pressed += state => ButtonOnPress(state, JoystickButton.Backward);
            _backwardButton.Dragged += ButtonOnDrag;

            _rightButton.Pressed += state => ButtonOnPress(state, JoystickButton.Right);
            _rightButton.Dragged += ButtonOnDrag;

            _leftButton.Pressed += state => ButtonOnPress(state, JoystickButton.Left);
            _leftButton.Dragged += ButtonOnDrag;

            _uiSprites = new List<UISprite>
            {
                _background,
                _crossBackground,
                _centerButton.GetComponentInChildren<UISprite>(),
                _forwardButton.GetComponentInChildren<UISprite>(),
                _backwardButton.GetComponentInChildren<UISprite>(),
                _rightButton.GetComponentInChildren<UISprite>(),
                _leftButton.GetComponentInChildren<UISprite>()
            };
            foreach (var sprite in _uiSprites)
            {
                var color = sprite.color;
                color.a = TransparencyLevel;
                sprite.color = color;
            }

            _widget.SetAnchor(uiRootInheritor.Transform);

            _centerButton.DisableClickSound();
            _forwardButton.DisableClickSound();
            _backwardButton.DisableClickSound();
            _rightButton.DisableClickSound();
            _leftButton.DisableClickSound();
			
            CalculateStartLimit();

            _widget.SetUnifiedAnchor(_uiRootInheritor.Transform, _rightHanded, NGUIExtensions.AnchorRelative.BottomLeft);
            _originalAnchors = _widget.GetAnchorsAdvanced();

            // Until this first layout change fires WidgetOnChange, DeadArea is the empty Rect and
            // Ready subscribers wait.
            _widget.onChange += WidgetOnChange;
        }

        /// <summary>
        /// DeadArea is cleared first, so a Ready subscriber added afterwards waits for the new
        /// layout instead of firing on the old rectangle. Example: size 200 and offset 50 give
        /// centre (100, 150) and a StartLimit from y 50 to 250.
        /// </summary>
        public void SetOffset(int offset)
        {
            DeadArea = new Rect();
            _offset = offset;
            CalculateStartLimit(offset);
            _widget.onChange += WidgetOnChange;
            _widget.SetVerticalOffset(_originalAnchors, offset, false, OffsetDirection.Bottom);
        }

        public event Action JumpButtonClicked;
        public event Action<bool> JumpButtonPressed;
        public event Action<Vector2> PositionChanged;
        public Transform JumpButton { get { return _centerButtonSprite.transform; } }

        public void Stop()
        {
            _finger = -1;
            ChangePosition(Vector2.zero);
        }

        public event Action Ready
        {
            add
            {
                _ready += value;
                // Adding a handler after layout raises Ready at once, and that call invokes every
                // handler in _ready, not only the new one.
                if (DeadArea != new Rect())
                    OnReady();
            }
            remove { _ready -= value; }
        }

        public Rect DeadArea { get; private set; }
        public Vector2 Position { get; private set; }
        public Vector2 Size { get { return _background.GetVector2Scale() * Obj.Transform.LocalScale.x; } }
        private Rect StartLimit { get; set; }
        public ITransform Transform { get { return new UnityTransform(_background.transform.gameObject); } }

        public bool Visible
        {
            get { return _visible; }
            // Only sprite rendering changes; the finger handlers do not check _visible.
            set
            {
                if(_visible == value)
                    return;
                _visible = value;
                foreach (var sprite in _uiSprites)
                {
                    sprite.enabled = value;
                }
            }
        }

        public void SetExclusionArea(Rect last)
        {
            _exclusionArea = last;
        }

        public void SetLeftHandMode(bool isLeftHand)
        {
            if (isLeftHand)
            {
                _widget.SetUnifiedAnchor(_uiRootInheritor.Transform, _leftHanded, NGUIExtensions.AnchorRelative.BottomRight);
            }
            else
            {
                _widget.SetUnifiedAnchor(_uiRootInheritor.Transform, _rightHanded, NGUIExtensions.AnchorRelative.BottomLeft);
            }

            // Re-arming onChange makes the next layout pass refresh DeadArea and raise Ready.
            // Touch coordinates are mapped by ShiftPosition from the options flag, not from this
            // argument.
            _widget.onChange += WidgetOnChange;
        }

        /// <summary>
        /// In-place changes to _leftHanded compound over repeated calls and apply at the next
        /// SetLeftHandMode(true). Example with scale 2 on fresh values: entry 0 becomes
        /// (int)(-275/2) = -137, and entry 1 becomes -1 + 275 - 137 = 137.
        /// </summary>
        public void SetScale(float scale)
        {
            this.SetLocalScale(1 / scale);
            CalculateStartLimit(_offset);
            _leftHanded[0] = (int)(_leftHanded[0]/scale);
            _leftHanded[1] += Mathf.Abs(_leftHanded[3]) - Mathf.Abs(_leftHanded[0]);
        }

        /// <summary>
        /// Clears the press flag so finger tracking can drive the stick again; the last button
        /// vector stays until Position changes.
        /// </summary>
        private void ButtonOnDrag()
        {
            _buttonPressed = false;
        }

        private void ButtonOnPress(bool state, JoystickButton joystickButton)
        {
            _buttonPressed = state;
            switch (joystickButton)
            {
                case JoystickButton.Center:
                    if (state)
                        UpdatePosition(_center);
                    break;
                case JoystickButton.Forward:
                    ChangePosition(state ? Vector2.up : Vector2.zero);
                    break;
                case JoystickButton.Backward:
                    ChangePosition(state ? -Vector2.up : Vector2.zero);
                    break;
                case JoystickButton.Left:
                    ChangePosition(state ? -Vector2.right : Vector2.zero);
                    break;
                case JoystickButton.Right:
                    ChangePosition(state ? Vector2.right : Vector2.zero);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("joystickButton");
            }
        }

        /// <summary>
        /// A finger is claimed only if it lands in StartLimit, outside _exclusionArea, within
        /// _radius of _center, and with its ray missing the centre button collider within distance
        /// 10. Example: with centre (100,100) and radius 100, a touch at (180,180) is 113 away and
        /// is refused even though it is inside the square.
        /// </summary>
        private void FingerGesturesOnFingerDown(int fingerIndex, Vector2 fingerPos)
        {
            if (_finger != -1) return;
            fingerPos = ShiftPosition(fingerPos);
            if(StartLimit.Contains(fingerPos) && !_exclusionArea.Contains(fingerPos))
            {
                var distance = Vector2.Distance(fingerPos, _center);
                var ray = UICamera.mainCamera.ScreenPointToRay(fingerPos);
                RaycastHit hit;
                var raycastHitCenter = _centerButtonBoxCollider.Raycast(ray, out hit, 10);
                
                if (!raycastHitCenter && distance < _radius)
                {
                    UpdatePosition(fingerPos);
                    _finger = fingerIndex;
                }
            }
        }

        private void FingerGesturesOnFingerMove(int fingerIndex, Vector2 fingerPos)
        {
            if (fingerIndex != _finger) return;
            fingerPos = ShiftPosition(fingerPos);
            UpdatePosition(fingerPos);
        }

        private void FingerGesturesOnFingerStationary(int fingerIndex, Vector2 fingerPos)
        {
            if (fingerIndex != _finger) return;
            fingerPos = ShiftPosition(fingerPos);
            UpdatePosition(fingerPos);
        }

        /// <summary>
        /// UpdatePosition(_center) gives (0,0) unless a button is held; releases of other fingers
        /// are ignored.
        /// </summary>
        private void FingerGesturesOnFingerUp(int fingerIndex, Vector2 fingerPos)
        {
            if (fingerIndex == _finger)
            {
                UpdatePosition(_center);
                _finger = -1;
            }
        }

        /// <summary>
        /// In left-handed mode, subtracts (NGUIScreenResolution.X - Size.x), converted to screen
        /// pixels, from x. This maps touches near the right edge into the same bottom-left frame as
        /// StartLimit and _center.
        /// </summary>
        private Vector2 ShiftPosition(Vector2 fingerPos)
        {
            if (_options.IsLeftHandedMode)
            {
                fingerPos = new Vector2(fingerPos.x - (Tools.Tools.NGUIScreenResolution.X - (Size.x)).ToScreenPixels(),
                    fingerPos.y);
            }
            return fingerPos;
        }

        private void WidgetOnChange()
        {
            // Assigning null removes every onChange handler, so this runs once per re-arm.
            _widget.onChange = null;
            DeadArea = _widget.GetRect();
            OnReady();
        }
        
        private event Action _ready;

        protected virtual void OnReady()
        {
            var handler = _ready;
            if (handler != null) handler();
        }

        private void ChangePosition(Vector2 newPosition)
        {
            if (newPosition == Position)
                return;
            Position = newPosition;
            OnPositionChanged(newPosition);
        }

        private void OnPositionChanged(Vector2 position)
        {
            if (PositionChanged != null)
                PositionChanged(position);
        }

        private void OnJumpButtonClicked()
        {
            var handler = JumpButtonClicked;
            if (handler != null) handler();
        }

        protected virtual void OnJumpButtonPressed(bool state)
        {
            if (JumpButtonPressed != null)
                JumpButtonPressed(state);
        }

        /// <summary>
        /// Each axis of (point - _center) / _radius is clamped separately, so the reachable area is
        /// a square and diagonals can reach (1,1). Example: centre (100,100), radius 100 and point
        /// (250,150) give (1.5,0.5), then (1,0.5).
        /// </summary>
        private void UpdatePosition(Vector2 fingerPos)
        {
            if (_buttonPressed)
                return;

            var normalizedPosition = (fingerPos - _center) / _radius;
            normalizedPosition = new Vector2(Mathf.Clamp(normalizedPosition.x, -1, 1), Mathf.Clamp(normalizedPosition.y, -1, 1));
            ChangePosition(normalizedPosition);
        }

        /// <summary>
        /// Size.x in screen pixels is truncated to int first: 201.7 gives size 201, radius 100.5
        /// and centre (100.5, 100.5 + offset).
        /// </summary>
        private void CalculateStartLimit(int offset = 0)
        {
            var size = (int)Size.x.ToScreenPixels();
            _center = new Vector2(size * 0.5f, size * 0.5f + offset);
            _radius = size * 0.5f;
            StartLimit = new Rect(new Vector2(0, offset), new Vector2(size, size));
        }
    }
}
