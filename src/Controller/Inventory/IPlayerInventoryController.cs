using System;
using System.Collections.Generic;
using Planet.Model.Inventory;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Uniject.Interface;

namespace Planet.Controller.Inventory
{
    /// <summary>
    /// Holds player inventory state: hotbar, main slots, armour and private chest.
    /// </summary>
    public interface IPlayerInventoryController : IReleasable
    {
        /// <summary>Get how many values you have.</summary>
        /// <param name="id">item/block id</param>
        /// <param name="itemDamage">this value represents itemDamage value for items and Block.DEFAULT_METADATA_VALUE for blocks</param>
        /// <param name="checkMetadata">if you want to get count of items/blocks that have special properties</param>
        /// <returns>how many items do you have</returns>
        int GetMainInventoryItemCount(short id, short itemDamage = 0, bool checkMetadata = true);

        int CurrentHotBarSlot { get; }
        ItemStack CurrentItem { get; }

        bool CanPutToInventory(ItemStack itemStack);
        /// <summary>
        /// Dig time for the block using the current tool, from the given base speed.
        /// </summary>
        float GetCurrentToolDigTime(Block block, float baseDigSpeed);

        IInventoryPlayer Inventory { get; }
        int CurrentInventorySlot { get; }
        bool HasEmptySlot { get; }

        /// <summary>
        /// Sets hotbar and inventory; inventory may be omitted.
        /// </summary>
        void Init(List<int> hotbar, ItemStack[] inventory = null);
        void UpdateInventorySlot(ItemStack itemStack, int slot);
        void UpdatePrivateChestSlot(ItemStack itemStack, int slot);

        bool IsArmorSlot(int slot);
        /// <summary>
        /// Index of the first stack the item can go into.
        /// </summary>
        int FirstAvailableStackIndex(ItemStack itemStack);
        event Action<int[]> HotbarChanged;
        /// <summary>
        /// hotbarClicked tells whether the change came from a hotbar click.
        /// </summary>
        void SetCurrentInventorySlot(int value, bool hotbarClicked);
        bool CanPickupItemStack(ItemStack itemStack);
        int GetItemCount(short id, short itemDamage = 0, bool checkMetadata = true);
    }
}
