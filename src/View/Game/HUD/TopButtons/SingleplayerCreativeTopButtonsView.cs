/*
 * Top-button bar for single-player creative mode, narrowing the creative set.
 */
using Planet.Service.Localization;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.HUD.TopButtons
{
    internal class SingleplayerCreativeTopButtonsView : CreativeTopButtonsView, ISingleplayerCreativeTopButtonsView
    {
        public SingleplayerCreativeTopButtonsView([Resource("Prefabs/View/Game/HUD/TopButtons", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj, IUIRootInheritor uiRootInheritor, ILocalizationService localizationService)
            : base(obj, uiRootInheritor, localizationService)
        {
        }

        protected override ReadyFlags AllReadyFlags
        {
            // Only store and menu are used. The base disables chat, toggle and teleport, so no
            // drop-down dead-area slot is added.
            get { return ReadyFlags.Store | ReadyFlags.Menu; }
        }
    }
}
