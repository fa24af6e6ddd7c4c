/*
 * Top-button bar for creative mode, built on the shared TopButtons prefab.
 */
using Planet.Service.Localization;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.HUD.TopButtons
{
    internal class CreativeTopButtonsView : TopButtonsView, ICreativeTopButtonsView
    {
        public CreativeTopButtonsView([Resource("Prefabs/View/Game/HUD/TopButtons", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj, IUIRootInheritor uiRootInheritor, ILocalizationService localizationService)
            : base(obj, uiRootInheritor, localizationService)
        {
        }

        protected override ReadyFlags AllReadyFlags
        {
            // Each of these five buttons must report a layout change before the base raises Ready;
            // the camera button is handled outside the flags.
            get { return ReadyFlags.Chat | ReadyFlags.Toggle | ReadyFlags.Teleport | ReadyFlags.Store | ReadyFlags.Menu; }
        }
    }
}
