/*
 * Inventory tile entity exposing brewing progress, count and fuel level.
 */
namespace Planet.Model.Singleplayer.TileEntity
{
    public interface ISingleplayerBrewingStandTileEntity : ISingleplayerTileEntityInventory
    {
        int BrewingProgress { get; }
        int BrewingCount{ get; }
        float BrewingFuelLevel { get; }
         
    }
}
