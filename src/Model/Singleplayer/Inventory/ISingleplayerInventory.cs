/*
 * Player inventory component with main and armor arrays, an index accessor, the current slot and
 * item, hot bar indices, total armor value and a controller. It supports add, remove, clear, armor
 * damage and NBT read and write.
 */
using Planet.Controller.Inventory;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using System.Collections.Generic;
using Planet.Service.Singleplayer.Components;
using LibNbt.Tags;
using Uniject.Interface;
using protocol;

namespace Planet.Model.Singleplayer.Inventory
{
    public interface ISingleplayerInventory : IComponent
    {
        ItemStack this[int index] { get; set; }
        ItemStack[] ArmorInventory { get; }
        int CurrentInventorySlot { get; set; }
        ItemStack CurrentItem { get; }
        /// <summary>
        /// FirstAvailableStackIndex, unlike this property, takes the stack to place.
        /// </summary>
        int FirstEmptyStackIndex { get; }
        int[] HotBar { get; }
        IPlayerInventoryController InventoryController { get; }
        ItemStack[] MainInventory { get; }
        int TotalArmorValue { get; }

        List<int> AddItemStack(ItemStack itemStack, byte count);
        List<int> AddItemStackToInventory(ItemStack itemStack);
        bool CanHarvestBlock(Block block);
        void Clear();
        void DamageArmor(int damage);
        int FirstAvailableStackIndex(ItemStack itemStack);
        /// <summary>
        /// Reads from an NbtList, while WriteToNbtFile appends to and returns a List of NbtTag.
        /// </summary>
        void ReadFromNbtFile(NbtList inventoryNbtCompound);
        /// <summary>
        /// checkMetadata defaults to true unless the caller passes false.
        /// </summary>
        void RemoveItemStackFromInventory(ItemStack itemStack, bool checkMetadata = true);
        List<NbtTag> WriteToNbtFile(List<NbtTag> nbtList);
        void DecreaseCurrentItemCount(byte size = 1);
    }
}
