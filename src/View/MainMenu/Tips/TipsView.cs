/*
 * Adds a count label to the slider-based tips view; SetCountLabelText writes the given string into
 * it as it stands, with no formatting.
 */
using Planet.Service.Localization;
using Planet.View.ProgressBar;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.MainMenu.Tips
{
    internal class TipsView : SliderView, ITipsView
    {
        [Specify("Background/CountLabel")]
        private UILabel _countLabel;

        public TipsView([Resource(
            Path = "Prefabs/View/MainMenu/Tips",
            ScenePath = "UI Root/MainMenu"
            )] TestableGameObject obj, IUIRootInheritor uiRootInheritor, ILocalizationService localizationService) : base(obj, uiRootInheritor, localizationService)
        {
        }

        public void SetCountLabelText(string text)
        {
            _countLabel.text = text;
        }
    }
}
