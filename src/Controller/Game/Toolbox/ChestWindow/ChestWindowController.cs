using Planet.Controller.Entity;
using Planet.Controller.Shared.AdsTools;
using Planet.View;
using Planet.View.Game.Toolbox.ChestWindow;

namespace Planet.Controller.Game.Toolbox.ChestWindow
{
    /// <summary>
    /// Chest window: the chest's slots beside every filled slot of the player's inventory.
    /// </summary>
    public class ChestWindowController : TileEntityWindowController, IChestWindowController
    {
        private readonly IChestWindowView _view;

        public ChestWindowController(IChestWindowView view, IViewStack viewStack, IPlayerController playerController,
            IAdsToolsController adsToolsController)
            : base(view, viewStack, playerController, adsToolsController)
        {
            _view = view;
        }

        public override void UpdateView()
        {
            _view.Refresh(GetPlayerSlots(itemStack => true));
        }
    }
}
