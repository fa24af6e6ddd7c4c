using System.Collections.Generic;
using Planet.Enums;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.MainMenu.ControlsHelpView
{
    /// <summary>
    /// Screen explaining the controls. In a game it is drawn over the game with the items for
    /// playing; in the menu it has its own background.
    /// </summary>
    public class ControlsHelpView : OffsettableView, IControlsHelpView
    {
        [Specify]
        private UIWidget _widget;

        [Specify("Background")]
        private UISprite _background;

        [Specify("BackButton")]
        private UIButtonAdv _backButton;

        [Specify("TopStrip/Label")]
        private UILabel _label;

        [Specify("Items/InGame")]
        private UIWidget _inGameItems;

        [Specify("Items/MainMenu")]
        private UIWidget _mainMenuItems;

        public ControlsHelpView([Resource("Prefabs/View/MainMenu/ControlsHelp", ScenePath = "UI Root/Shared")] TestableGameObject obj,
            IUIRootInheritor uiRoot, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _widget.SetUnifiedAnchor(uiRoot.Transform);
            _backButton.Clicked += OnEscapePressed;
        }

        public void EnableBackground()
        {
            _background.enabled = true;
        }

        public void DisableBackground()
        {
            _background.enabled = false;
        }

        /// <summary>
        /// Shows the items for playing in a game, or those for the menu; a game needs no
        /// background of its own.
        /// </summary>
        public void InitializeControlsHelpItem(bool inGame)
        {
            _inGameItems.gameObject.SetActive(inGame);
            _mainMenuItems.gameObject.SetActive(!inGame);
            if (inGame)
            {
                DisableBackground();
            }
            else
            {
                EnableBackground();
            }
        }

        protected override List<OriginalAnchor> GetOriginalAnchors(Ads.OffsetDirection offsetDirection)
        {
            return new List<OriginalAnchor> { new OriginalAnchor(_widget, true) };
        }

        protected override void UpdateLocalization()
        {
            _label.text = LangResources.Options.Controls;
        }
    }
}
