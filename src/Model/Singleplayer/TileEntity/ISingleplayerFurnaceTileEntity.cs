/*
 * Furnace tile entity with burn and cook timers. It has one event for state changes and one for
 * inventory changes tagged with a FurnaceState value.
 */
using System;

namespace Planet.Model.Singleplayer.TileEntity
{
    public enum FurnaceState
    {
        ItemBurningStart,
        ItemBurningFinish,
        FuelBurningStart
    }

    public interface ISingleplayerFurnaceTileEntity : ISingleplayerTileEntityInventory
    {
        int FurnaceBurnTime { get; }
        int CurrentItemBurnTime { get; }
        int FurnaceCookTime { get; }
        event Action<ISingleplayerFurnaceTileEntity> NotifyChangeStateTileEntity;
        /// <summary>
        /// Shares its name with the one-argument event on ISingleplayerTileEntityInventory but adds
        /// a FurnaceState, so subscribers through the base interface reach the other event.
        /// </summary>
        event Action<ISingleplayerFurnaceTileEntity, FurnaceState> NotifyChangeInventoryTileEntity;
    }
}
