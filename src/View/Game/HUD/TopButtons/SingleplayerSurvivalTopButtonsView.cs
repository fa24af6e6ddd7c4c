/*
 * Top-button bar for single-player survival mode, narrowing the survival set.
 */
using Planet.Service.Localization;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.HUD.TopButtons
{
    internal class SingleplayerSurvivalTopButtonsView : SurvivalTopButtonsView, ISingleplayerSurvivalTopButtonsView
    {
        public SingleplayerSurvivalTopButtonsView([Resource("Prefabs/View/Game/HUD/TopButtons", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj, IUIRootInheritor uiRootInheritor, ILocalizationService localizationService)
            : base(obj, uiRootInheritor, localizationService)
        {
        }

        protected override ReadyFlags AllReadyFlags
        {
            // Only store and menu are used. Chat, toggle and teleport get disabled by the base,
            // and no drop-down slot is added.
            get { return ReadyFlags.Store | ReadyFlags.Menu; }
        }
    }
}
