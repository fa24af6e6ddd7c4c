/*
 * The player's inventory: main, armor and private chest arrays, plus an int array hotbar whose
 * size can be set. NotifyInventorySlotChanged reports a change, and InventorySlotChanged carries a
 * slot number and its stack.
 */
using System;
using Planet.Model.Map.Item;

namespace Planet.Model.Inventory
{
    public interface IInventoryPlayer : IInventory
    {
        event Action<int, ItemStack> InventorySlotChanged;

        ItemStack[] ArmorInventory { get; set; }
        bool ChangeableInventory { get; }
        int[] HotBar { get; set; }
        ItemStack[] MainInventory { get; set; }
        ItemStack[] PrivateChestInventory { get; }

        void NotifyInventorySlotChanged(int slot, ItemStack itemStack);

        void SetHotBarSize(int size);
    }
}
