/*
 * Creates a tile entity for a protocol block entity type, or creates a private chest directly.
 */
using protocol;

namespace Planet.Model.Entity.TileEntity
{
    public interface ITileEntityFactory
    {
        ITileEntity CreateTileEntity(pBlockEntityType type);

        IPrivateChestTileEntity CreatePrivateChestTileEntity();
    }
}
