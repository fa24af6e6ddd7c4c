/*
 * Common base for block-attached containers. Initialize checks that the message type maps to the
 * subclass's Type and records chunk and block positions. Subclasses expose their slots through the
 * indexer and call OnNotifyUpdateTileEntity whenever a slot is written.
 */
using System;
using Planet.Enums;
using Planet.Model.Map.Item;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Tools.Map;
using protocol;

namespace Planet.Model.Entity.TileEntity
{
    /// <summary>
    /// Base class TileEntity
    /// </summary>
    public abstract class TileEntity : ITileEntity
    {
        /// <summary>
        /// The argument is the slot index that changed.
        /// </summary>
        public event Action <int> NotifyUpdateTileEntity;
        
        public Vector3i BlockPosition { get; private set; }
        
        public Vector2i ChunkPosition { get; private set; }
        
        protected TileEntity() {}

        /// <summary>
        /// Subclasses call this first, so a mismatched type throws before any slot is touched.
        /// </summary>
        public virtual void Initialize(pBlockEntity blockEntity)
        {
            if (GetTileEntityType(blockEntity.type) != Type)
                throw new Exception("Incorrect type of block entity for parsing by Furnace");

            ChunkPosition = new Vector2i(blockEntity.chunk_position.x, blockEntity.chunk_position.z);
            // The block position is decoded from the packed block_index rather than sent as
            // separate coordinates.
            BlockPosition = TDLBlockParser.ExtractPosition(blockEntity.block_index);
        }
        
        public abstract ItemStack this[int index] { get; }
        
        public abstract TileEntityType Type { get; }

        protected void OnNotifyUpdateTileEntity(int slot)
        {
            var handler = NotifyUpdateTileEntity;
            if (handler != null) handler(slot);
        }

        /// <summary>
        /// Only chest, furnace and brewing types are mapped; any other type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private TileEntityType GetTileEntityType(pBlockEntityType type)
        {
            switch (type)
            {
                case pBlockEntityType.CHEST:
                    return TileEntityType.Chest;
                case pBlockEntityType.FURNACE:
                    return TileEntityType.Furnace;
                case pBlockEntityType.BREWING:
                    return TileEntityType.Brewing;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }
    }
}
