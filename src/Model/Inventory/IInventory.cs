/*
 * An inventory with a maximum size, slots read and written by index, and a way to clear all of
 * them.
 */
using Planet.Model.Map.Item;

namespace Planet.Model.Inventory
{
    public interface IInventory
    {
        int MaxInventorySize { get; }
        ItemStack this[int index] { get; set; }

        void ClearAll();
    }
}
