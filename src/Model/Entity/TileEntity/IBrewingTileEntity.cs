/*
 * A brewing stand's tile entity. It exposes brewing progress, stored in the furnace process type,
 * along with the fuel burn and whether burning is active.
 */
namespace Planet.Model.Entity.TileEntity
{
    public interface IBrewingTileEntity : ITileEntity
    {
        FurnaceProcess BrewingProcess { get; }
        float FuelBurningProcess { get; }
        bool IsBurningActive { get; }
    }
}
