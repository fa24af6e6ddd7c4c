/*
 * An entity bound to a block position and a chunk, set up from a protocol block entity by
 * Initialize. Its stacks are read by index, and NotifyUpdateTileEntity is raised with an int.
 */
using System;
using Planet.Enums;
using Planet.Model.Map.Item;
using Planet.Tools.Map;
using protocol;

namespace Planet.Model.Entity.TileEntity
{
    public interface ITileEntity
    {
        event Action<int> NotifyUpdateTileEntity;
        ItemStack this[int index] { get; }

        Vector3i BlockPosition { get; }
        Vector2i ChunkPosition { get; }

        TileEntityType Type { get; }

        void Initialize(pBlockEntity blockEntity);
    }
}
