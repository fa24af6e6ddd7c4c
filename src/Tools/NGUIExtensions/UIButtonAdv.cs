using System;
using UnityEngine;

namespace Planet.Tools.NGUIExtensions
{
    /// <summary>
    /// The game's button: NGUI's button with C# events for click, press and drag, its label and
    /// background sprite, a selected state with its own colour, and a click sound that can be
    /// turned off.
    /// </summary>
    public class UIButtonAdv : UIButton
    {
        private UISprite _background;
        private bool _clickSoundEnabled = true;
        private UILabel _label;
        private Color _selectedColor = new Color(0.72f, 0.64f, 0.48f, 1f);

        public event Action Clicked;

        public event Action Dragged;

        public event Action<bool> Pressed;

        /// <summary>
        /// The sprite the button is drawn with: the one on its own object, else the first one under
        /// it.
        /// </summary>
        public UISprite Background
        {
            get
            {
                if (_background == null)
                    _background = GetComponent<UISprite>() ?? GetComponentInChildren<UISprite>(true);
                return _background;
            }
        }

        /// <summary>
        /// The same sprite as Background.
        /// </summary>
        public UISprite BackgroundSprite
        {
            get { return Background; }
        }

        /// <summary>
        /// The button's collider, through which it receives touches.
        /// </summary>
        public Collider Collider
        {
            get { return GetComponent<Collider>(); }
        }

        /// <summary>
        /// A disabled button is hidden (its object is inactive), so tables lay out without it.
        /// </summary>
        public bool Enabled
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public bool IsSelected { get; private set; }

        /// <summary>
        /// The label under the button.
        /// </summary>
        public UILabel Label
        {
            get { return _label ?? (_label = GetComponentInChildren<UILabel>(true)); }
        }

        /// <summary>
        /// The background colour while selected.
        /// </summary>
        public Color SelectedColor
        {
            set
            {
                _selectedColor = value;
                if (IsSelected)
                    SetColorsSelectedState(true);
            }
        }

        public string Text
        {
            set { Label.text = value; }
        }

        public void DisableClickSound()
        {
            _clickSoundEnabled = false;
        }

        /// <summary>
        /// Re-anchors the button's widgets, e.g. after its text has changed the label's size.
        /// </summary>
        public void ResetAndUpdateAnchors()
        {
            foreach (var rect in GetComponentsInChildren<UIRect>())
                rect.ResetAndUpdateAnchors();
        }

        /// <summary>
        /// Shows the selected colours (or the normal ones) without changing IsSelected.
        /// </summary>
        public void SetColorsSelectedState(bool state)
        {
            // Read before the first change, while the widget still shows its normal colour.
            var normal = defaultColor;
            var widget = targetWidget;
            if (widget != null)
                widget.color = state ? _selectedColor : normal;
        }

        public void SetSelectedState(bool state)
        {
            IsSelected = state;
            SetColorsSelectedState(state);
        }

        /// <summary>
        /// A selected button keeps its selected colour when it goes back to the normal state.
        /// </summary>
        public override void SetState(State state, bool instant)
        {
            base.SetState(state, instant);
            if (IsSelected && state == State.Normal)
                SetColorsSelectedState(true);
        }

        protected override void OnClick()
        {
            if (!enabled)
                return;
            base.OnClick();
            if (_clickSoundEnabled)
            {
                var source = GetComponent<AudioSource>();
                if (source != null && source.enabled && source.clip != null)
                    source.PlayOneShot(source.clip, 1f);
            }
            var handler = Clicked;
            if (handler != null)
                handler();
        }

        protected virtual void OnDrag(Vector2 delta)
        {
            if (!enabled)
                return;
            var handler = Dragged;
            if (handler != null)
                handler();
        }

        protected override void OnPress(bool isPressed)
        {
            if (!enabled)
                return;
            base.OnPress(isPressed);
            var handler = Pressed;
            if (handler != null)
                handler(isPressed);
        }
    }
}
