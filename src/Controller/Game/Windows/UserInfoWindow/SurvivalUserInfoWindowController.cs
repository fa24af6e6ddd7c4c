/*
 * Survival-mode user-info window controller. It passes its eight dependencies to
 * UserInfoWindowController in the same order and adds no behaviour or overrides of its own. Being
 * internal, it can only be constructed from within its own assembly, and every action it takes
 * comes from the base class.
 */
namespace Planet.Controller.Game.Windows.UserInfoWindow
{
    using Planet.Controller.Shared.AdsTools;
    using Planet.Enums.View;
    using Planet.View;
    using Planet.Model.Map.Item;
    using Planet.Service.Options;
    using Planet.Service.Friendship;
    using Planet.Service.Skin;
    using Planet.View.Game.Windows.TeleportToPlayerWindow;

    internal class SurvivalUserInfoWindowController : UserInfoWindowController
    {
        public SurvivalUserInfoWindowController(
            IUserInfoWindowView view,
            IViewStack viewStack,
            IModalViewStack modalViewStack,
            ISkinService skinService,
            IAdsToolsController adsToolsController,
            IFriendshipService friendshipService,
            IItemStackFactory itemStackFactory,
            IOptionsService optionsService)
            : base(view, viewStack, modalViewStack, skinService, adsToolsController, friendshipService, itemStackFactory, optionsService)
        {
        }
    }
}
