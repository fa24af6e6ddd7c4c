/*
 * Chest state built from a network block entity: exactly 27 item slots filled by index, each
 * raising a slot update through the base event.
 */
using Planet.Enums;
using Planet.Model.Map.Item;
using Planet.Model.Network.Protobuf.Elements;
using protocol;

namespace Planet.Model.Entity.TileEntity
{
    /// <summary>
    /// Chest TileEntity
    /// </summary>
    public class ChestTileEntity : TileEntity, IChestTileEntity
	{
        public const int ChestSize = 27;
        private readonly IItemStackFactory _itemStackFactory;
        /// <summary>
        /// Empty slots are null.
        /// </summary>
        private readonly ItemStack[] _chestContents = new ItemStack[ChestSize];
        
        public ChestTileEntity(IItemStackFactory itemStackFactory)

		{
            _itemStackFactory = itemStackFactory;
		}

		public override ItemStack this[int index]
		{
            get { return _chestContents[index]; }
		}

	    public override TileEntityType Type { get { return TileEntityType.Chest; } }
        
        /// <summary>
        /// If the message has no inventory, the slots are left untouched.
        /// </summary>
        public override void Initialize(pBlockEntity blockEntity)
        {
            base.Initialize(blockEntity);

            if(blockEntity.inventory != null)
            {
                var itemStack = blockEntity.inventory.item_stacks;
                // The loop runs to ChestSize rather than the message count, so the inventory must
                // hold at least 27 stacks.
                for (var i = 0; i < ChestSize; i++)
                {
                    if (itemStack[i].item.type != (uint)pItemType.AIR)
                    {
                        // Unlike the furnace and brewing stand, the chest passes the item's rgb
                        // value to the factory.
                        _chestContents[i] = _itemStackFactory.CreateItemStack((ushort)itemStack[i].item.type,
                                                                        (byte)itemStack[i].size,
                                                                        (short)itemStack[i].item.metadata,
                                                                        itemStack[i].item.rgb);
                    } else 
                    {
                        _chestContents[i] = null;
                    }
                    // Raised for every slot, including emptied ones.
                    OnNotifyUpdateTileEntity(i);
                }
            }
        }
	}
}
