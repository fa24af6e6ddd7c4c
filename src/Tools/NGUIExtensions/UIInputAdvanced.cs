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
        /// The sprite on the field's object. A blank prefab has none, so one is added.
        /// </summary>
        public UISprite Background
        {
            get
            {
                if (_background == null)
                    _background = GetComponent<UISprite>() ?? gameObject.AddComponent<UISprite>();
                return _background;
            }
        }

        /// <summary>
        /// The caption shown with the field: the label of the child "MessageLabel", made when the
        /// prefab has none.
        /// </summary>
        public UILabel MessageLabel
        {
            get
            {
                if (_messageLabel == null)
                {
                    var child = transform.Find("MessageLabel");
                    if (child == null)
                    {
                        var go = new GameObject("MessageLabel");
                        go.transform.SetParent(transform, false);
                        go.layer = gameObject.layer;
                        child = go.transform;
                    }
                    _messageLabel = child.GetComponent<UILabel>() ?? child.gameObject.AddComponent<UILabel>();
                }
                return _messageLabel;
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
            current = this;
            try
            {
                EventDelegate.Execute(onSubmit);
            }
            finally
            {
                current = previous;
            }
        }
    }
}
