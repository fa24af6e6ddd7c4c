using UnityEngine;

namespace Planet.Tools.NGUIExtensions
{
    /// <summary>
    /// A button that shows an icon sprite over its background; the icon's sprite can be swapped
    /// and put back to the one it started with.
    /// </summary>
    public class UIIconButton : UIButtonAdv
    {
        private string _defaultIconSprite;
        private UISprite _icon;

        /// <summary>
        /// The sprite of the child "Icon".
        /// </summary>
        public UISprite Icon
        {
            get
            {
                if (_icon == null)
                {
                    _icon = transform.Find("Icon").GetComponent<UISprite>();
                    _defaultIconSprite = _icon.spriteName;
                }
                return _icon;
            }
        }

        /// <summary>
        /// Puts back the icon sprite the button started with.
        /// </summary>
        public void Reset()
        {
            Icon.spriteName = _defaultIconSprite;
        }

        public void SetIconSprite(string spriteName)
        {
            Icon.spriteName = spriteName;
        }
    }
}
