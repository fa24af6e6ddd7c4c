/*
 * Adds slot access, item insertion and an inventory change event to the tile entity base.
 * DoNotifyUpdateTileEntity raises the event with this object whatever entity is passed in, and
 * does nothing when there are no subscribers.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Map.Item;
namespace Planet.Model.Singleplayer.TileEntity
{
    public abstract class SingleplayerTileEntityInventory : SingleplayerTileEntity, ISingleplayerTileEntityInventory
    {
        public event Action<ISingleplayerTileEntityInventory> NotifyChangeInventoryTileEntity;

        public abstract ItemStack this[int index] { get; set; }

        public abstract List<int> AddItemStack(ItemStack itemStack, byte count);
        
        protected void DoNotifyUpdateTileEntity(ISingleplayerTileEntity entity)
        {
            if (NotifyChangeInventoryTileEntity != null) NotifyChangeInventoryTileEntity(this);
        }
    }
}
