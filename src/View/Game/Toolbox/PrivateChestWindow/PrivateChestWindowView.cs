using Planet.Service.Localization;
using Planet.Tools.Pool;
using Planet.View.Factory;
using Planet.View.Game.HotbarView;
using Planet.View.Game.Toolbox.ChestWindow;
using Planet.View.Shared.ToolButton;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.Toolbox.PrivateChestWindow
{
    /// <summary>
    /// Window of the player's private chest: a chest window of its own, so it can stand open
    /// apart from the chest window.
    /// </summary>
    internal class PrivateChestWindowView : ChestWindowView, IPrivateChestWindowView
    {
        public PrivateChestWindowView(
            [Resource("Prefabs/View/Game/Toolbox/ChestWindow", ScenePath = "UI Root/Game/Toolbox", Name = "PrivateChestWindow")] TestableGameObject obj,
            IUIRootInheritor uiRoot,
            IHotbarView hotbarView,
            IToolButtonFactory toolButtonFactory,
            IPoolableFactory<IAnimatedIconContainer> animatedIconContainerFactory,
            ILocalizationService localizationService)
            : base(obj, uiRoot, hotbarView, toolButtonFactory, animatedIconContainerFactory, localizationService)
        {
        }
    }
}
