/*
 * Singleplayer tile entity that wraps an ITileEntity. It holds its chunk and block position,
 * protocol type and optional inventory, reads and writes NBT, and exposes an ApplyChange call.
 */
using LibNbt.Tags;
using Planet.Model.Entity.TileEntity;
using Planet.Model.Map.Item;
using Planet.Tools.Map;
using protocol;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.TileEntity
{
    public interface ISingleplayerTileEntity : IReleasable
    {
        /// <summary>
        /// Инвентарь. Если тайл-энитити не содержит инвентаря,
        /// то массив равен null
        /// </summary>
        ItemStack[] Inventory { get; }
        Vector2i ChunkPosition { get; }
        Vector3i BlockPosition { get; }
        ITileEntity TileEntity { get; }
        pBlockEntityType Type { get; }
        
        bool HasInventory { get; }
        bool TicksUpdated { get; }

        void Initialize(ITileEntity tileEntity);
        /// <summary>
        /// Takes the chunk position and a local position, whereas BlockPosition is read back as a
        /// Vector3i.
        /// </summary>
        void SetPosition(Vector2i chunkPos, Vector3i localPos);
        void ReadfromNbtFile(NbtCompound tileEntityCompound);
        void WriteToNbtFile(NbtCompound tileEntityCompound);
        void ApplyChange();
    }
}
