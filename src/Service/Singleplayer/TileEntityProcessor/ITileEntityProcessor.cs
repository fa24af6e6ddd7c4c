/*
 * Pairs Open and Close for a singleplayer tile entity; Open also receives a protocol pBlockEntity,
 * aliased in the using directive above.
 */
using Planet.Model.Singleplayer.TileEntity;
using Uniject.Interface;
using pBlockEntity = protocol.pBlockEntity;

namespace Planet.Service.Singleplayer.TileEntityProcessor
{
    public interface ITileEntityProcessor : IReleasable
    {
        void Close(ISingleplayerTileEntity tileEntity);

        void Open(ISingleplayerTileEntity tileEntity, pBlockEntity pBlockEntity);
    }
}
