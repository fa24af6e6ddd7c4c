/*
 * Fills the inventory window with the creative inventory's non-empty stacks and hands them to the
 * view before the base window initialization runs.
 */
using System.Collections.Generic;
using Planet.Controller.Shared.AdsTools;
using Planet.Game.Toolbox.InventoryWindowView;
using Planet.Model.Inventory;
using Planet.View;

namespace Planet.Controller.Game.Toolbox.InventoryWindow.CreativeInventoryWindow
{
    public class CreativeInventoryWindowController : InventoryWindowController, ICreativeInventoryWindowController
    {
        private readonly IInventoryCreative _inventory;
        private readonly IInventoryWindowView _view;

        public CreativeInventoryWindowController(IViewStack viewStack, IInventoryWindowView view, Model.Inventory.IInventoryCreative inventory, IAdsToolsController adsToolsController)
            : base(viewStack, view, adsToolsController)
        {
            _view = view;
            _inventory = inventory;
        }

        /// <summary>
        /// Null entries are skipped, and the index counts only the kept stacks, so slot indices are
        /// positions in the packed list. For example, [A, null, B] becomes slots 0 → A and 1 → B,
        /// not 0 and 2.
        /// </summary>
        public override void Initialize()
        {
            var index = 0;
            var slots = new List<InventorySlot>();
            for (var i = 0; i < _inventory.MainInventory.Length; i++)
            {
                var stack = _inventory.MainInventory[i];
                if (stack == null)
                    continue;
                
                slots.Add(new InventorySlot(index, stack));
                index++;
            }

            _view.Initialize(slots);
            base.Initialize();
        }
    }
}
