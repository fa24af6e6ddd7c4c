/*
 * Top-button bar for the tutorial, derived from the survival bar.
 */
using Planet.Service.Localization;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.HUD.TopButtons
{
    internal class TutorialTopButtonsView : SurvivalTopButtonsView, ITutorialTopButtonsView
    {
        public TutorialTopButtonsView([Resource("Prefabs/View/Game/HUD/TopButtons", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj, IUIRootInheritor uiRootInheritor, ILocalizationService localizationService)
            : base(obj, uiRootInheritor, localizationService)
        {
        }

        protected override ReadyFlags AllReadyFlags
        {
            // Menu only. The base disables store, chat, toggle and teleport, and anchors the
            // camera to the menu button with the store's offsets.
            get { return ReadyFlags.Menu; }
        }
    }
}
