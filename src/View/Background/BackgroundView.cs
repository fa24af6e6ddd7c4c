using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Background
{
    /// <summary>
    /// Full-screen background behind the menus, with a dark fade that can be laid over it.
    /// </summary>
    public class BackgroundView : View, IBackgroundView
    {
        [Specify("Background")]
        private UISprite _background;

        [Specify("Fade")]
        private UISprite _fade;

        public BackgroundView([Resource("Prefabs/View/Background", ScenePath = "UI Root/Shared")] TestableGameObject obj,
            IUIRootInheritor uiRoot, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _background.SetUnifiedAnchor(uiRoot.Transform);
            _fade.SetUnifiedAnchor(uiRoot.Transform);
            SetFadeSpriteState(false);
        }

        /// <summary>
        /// Shows the background, with or without the fade over it.
        /// </summary>
        public void Show(bool fadeState)
        {
            Show();
            SetFadeSpriteState(fadeState);
        }

        public void SetFadeSpriteState(bool state, float alpha = 0.4f)
        {
            _fade.enabled = state;
            _fade.alpha = alpha;
        }

        public void SetBackgroundColor(Color color)
        {
            _background.color = color;
        }
    }
}
