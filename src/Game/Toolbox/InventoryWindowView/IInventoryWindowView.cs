/*
 * Contract for the inventory window view. It builds its contents from a list of inventory slots
 * passed to Initialize, and ResetPosition puts the window back in place.
 */
using System.Collections.Generic;
using Planet.Model.Inventory;
using Planet.View.Game.Toolbox;

namespace Planet.Game.Toolbox.InventoryWindowView
{
    public interface IInventoryWindowView : IPaletteToolboxWindowViewBase
    {
        void Initialize(IList<InventorySlot> inventorySlots);
        void ResetPosition();
    }
}
