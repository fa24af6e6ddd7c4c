using System.Collections.Generic;
using Planet.Controller.Entity;
using Planet.Controller.Shared.AdsTools;
using Planet.Model.Inventory;
using Planet.View;
using Planet.View.Game.Toolbox.ChestWindow;

namespace Planet.Controller.Game.Toolbox.ChestWindow
{
    /// <summary>
    /// Chest window: the chest's slots beside every slot of the player's inventory, empty ones
    /// included, so that each inventory button stands for the slot of its position.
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
            var slots = new List<InventorySlot>(PlayerInventory.MaxInventorySize);
            for (int i = 0; i < PlayerInventory.MaxInventorySize; i++)
            {
                slots.Add(new InventorySlot(i, i < PlayerInventory.MainInventory.Length ? PlayerInventory.MainInventory[i] : null));
            }
            _view.Refresh(slots);
        }
    }
}
