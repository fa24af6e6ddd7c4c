/*
 * Base for single-player tile entities. It holds the block position as a chunk coordinate plus a
 * position local to that chunk, and saves that position to NBT as world x, y and z. Subclasses
 * supply Id, Type and ApplyChange, and those with slots override Inventory, which also makes
 * HasInventory true. Initialize links the ITileEntity this object belongs to.
 */
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Model.Entity.TileEntity;
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Tools.Map;
using protocol;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.TileEntity
{
    public abstract class SingleplayerTileEntity : ISingleplayerTileEntity
    {
        public virtual ItemStack[] Inventory { get { return null; } }

        public Vector2i ChunkPosition { get; private set; }
        public Vector3i BlockPosition { get; private set; }

        public ITileEntity TileEntity { get; private set; }

        public void Initialize(ITileEntity tileEntity)
        {
            TileEntity = tileEntity;
        }

        public virtual bool HasInventory
        {
            get { return Inventory != null; }
        }

        public virtual bool TicksUpdated
        {
            get { return false; }
        }

        public abstract string Id { get; }

        public void SetPosition(Vector2i chunkPos, Vector3i localPos)
        {
            ChunkPosition = chunkPos;
            BlockPosition = localPos;
        }

        /// <summary>
        /// World coordinates are split into chunk and local parts by the Chunk helpers, and
        /// WriteToNbtFile joins them back, so the two conversions must stay inverse for a position
        /// to survive a reload.
        /// </summary>
        public virtual void ReadfromNbtFile(NbtCompound tileEntityCompound)
        {
            var x = tileEntityCompound.Get<NbtInt>("x").Value;
            var y = tileEntityCompound.Get<NbtInt>("y").Value;
            var z = tileEntityCompound.Get<NbtInt>("z").Value;

            var worldPos = new Vector3i(x, y, z);
            SetPosition(Chunk.ToChunkPosition(worldPos), Chunk.ToLocalPosition(worldPos));
        }

        public virtual void WriteToNbtFile(NbtCompound tileEntityCompound)
        {
            var worldPosition = Chunk.ToWorldPosition(ChunkPosition, BlockPosition);

            // Clearing wipes anything the compound already held, so subclasses call this base
            // first and append their own tags afterwards.
            tileEntityCompound.Tags.Clear();
            tileEntityCompound.Tags.Add(new NbtString("id", Id));
            tileEntityCompound.Tags.Add(new NbtInt("x", worldPosition.X));
            tileEntityCompound.Tags.Add(new NbtInt("y", worldPosition.Y));
            tileEntityCompound.Tags.Add(new NbtInt("z", worldPosition.Z));
        }

        public abstract void ApplyChange();

        public abstract pBlockEntityType Type { get; }
        public IList<IReleasable> Release()
        {
            return null;
        }
    }
}
