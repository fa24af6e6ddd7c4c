/*
 * Hides the fly indicator and moves the sneak indicator into its place, on the same prefab as the
 * standalone view; everything else is inherited.
 */
using Planet.Service.Localization;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.HUD.Controls
{
    public class SurvivalStandaloneControlsView : StandaloneControlsView, ISurvivalStandaloneControlsView
    {
        public SurvivalStandaloneControlsView(
            [Resource("Prefabs/View/Game/HUD/StandaloneControls", ScenePath = "UI Root/Game",
                DontCreateDuplicates = true)] TestableGameObject obj,
            IUIRootInheritor uiRootInheritor, ILocalizationService localizationService)
            : base(obj, uiRootInheritor, localizationService)
        {
            FlyIndicator.SetActive(false);
            SneakIndicator.transform.localPosition = FlyIndicator.transform.localPosition;
        }
    }
}
