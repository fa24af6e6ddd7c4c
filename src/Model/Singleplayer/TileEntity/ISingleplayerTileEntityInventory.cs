/*
 * Tile entity with an indexed item inventory, an add method returning a list of ints, and a change
 * event passing the tile entity.
 */
using Planet.Model.Map.Item;
using System;
using System.Collections.Generic;

namespace Planet.Model.Singleplayer.TileEntity
{
    public interface ISingleplayerTileEntityInventory : ISingleplayerTileEntity
    {
        event Action<ISingleplayerTileEntityInventory> NotifyChangeInventoryTileEntity;

        ItemStack this[int index] { get; set; }

        List<int> AddItemStack(ItemStack itemStack, byte count);

    }
}
