using UnityEngine;

namespace Planet.Tools.NGUIExtensions
{
    /// <summary>
    /// The game's text field: NGUI's input with a caption label, a background sprite, an active
    /// state, and a default text it goes back to when cleared.
    /// </summary>
    public class UIInputAdvanced : UIInput
    {
        private UISprite _background;
        private string _initialDefaultText;
        private UILabel _messageLabel;
        private UISprite _validationFrameSprite;

        /// <summary>
        /// An inactive field takes no touches or focus.
        /// </summary>
        public bool Active
        {
            set
            {
                enabled = value;
                var fieldCollider = GetComponent<Collider>();
                if (fieldCollider != null)
                    fieldCollider.enabled = value;
                if (!value)
                    isSelected = false;
            }
        }

        /// <summary>
        /// The sprite on the field's object.
        /// </summary>
        public UISprite Background
        {
            get { return _background ?? (_background = GetComponent<UISprite>()); }
        }

        /// <summary>
        /// A disabled field is hidden (its object is inactive).
        /// </summary>
        public bool Enabled
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        /// <summary>
        /// The caption shown with the field: the label of the child "MessageLabel".
        /// </summary>
        public UILabel MessageLabel
        {
            get
            {
                if (_messageLabel == null)
                    _messageLabel = ChildComponent<UILabel>("MessageLabel");
                return _messageLabel;
            }
        }

        /// <summary>
        /// The frame shown around the field when its value is refused: the sprite of the child
        /// "ValidationFrameSprite".
        /// </summary>
        public UISprite ValidationFrameSprite
        {
            get
            {
                if (_validationFrameSprite == null)
                    _validationFrameSprite = ChildComponent<UISprite>("ValidationFrameSprite");
                return _validationFrameSprite;
            }
        }

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Empties the field and shows the default text given to SetDefaultText again.
        /// </summary>
        public void ClearInput()
        {
            value = string.Empty;
            if (_initialDefaultText != null)
                defaultText = _initialDefaultText;
        }

        /// <summary>
        /// Takes the focus away, which hides the on-screen keyboard.
        /// </summary>
        public void HideKeyboard()
        {
            isSelected = false;
        }

        /// <summary>
        /// Sets the default text and keeps it as the one ClearInput goes back to.
        /// </summary>
        public void SetDefaultText(string text)
        {
            _initialDefaultText = text;
            defaultText = text;
        }

        /// <summary>
        /// Runs the onSubmit delegates, also from inside an onChange handler of this field (where
        /// Submit does nothing).
        /// </summary>
        public void SubmitInput()
        {
            var previous = current;
            current = null;
            try
            {
                Submit();
            }
            finally
            {
                current = previous;
            }
        }

        private T ChildComponent<T>(string childName) where T : Component
        {
            return transform.Find(childName).GetComponent<T>();
        }
    }
}
