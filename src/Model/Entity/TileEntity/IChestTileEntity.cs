namespace Planet.Model.Entity.TileEntity
{
    /// <summary>
    /// A chest with ChestTileEntity.ChestSize slots.
    /// </summary>
    public interface IChestTileEntity : ITileEntity
    {
    }
}
