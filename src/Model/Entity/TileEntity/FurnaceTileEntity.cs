/*
 * Furnace state built from a network block entity. Slot 0 is Source, slot 1 is Fuel and slot 2 is
 * Result. Initialize lets the base check type and position, fills slots from the message, then
 * loads two independent timings: one for the item being processed and one for the fuel.
 */
using Planet.Enums;
using Planet.Model.Map.Item;
using Planet.Model.Network.Protobuf.Elements;
using protocol;

namespace Planet.Model.Entity.TileEntity
{
    /// <summary>
    /// Furnace TileEntity
    /// </summary>
    public class FurnaceTileEntity : TileEntity, IFurnaceTileEntity
	{
        public const int FurnaceSize = 3;
        private readonly IItemStackFactory _itemStackFactory;
        /// <summary>
        /// Empty slots are null.
        /// </summary>
        private readonly ItemStack[] _furnaceContents = new ItemStack[FurnaceSize];
        
        public FurnaceTileEntity(IItemStackFactory itemStackFactory)
		{
            _itemStackFactory = itemStackFactory;
            ItemBurningProcess = new FurnaceProcess();
            FuelBurningProcess = new FurnaceProcess();
		}

		public override ItemStack this[int index]
		{
            get { return _furnaceContents[index]; }
		}
		
		/// <summary>
		/// Assigning through Source, Fuel or Result does not raise a slot update; only Initialize
		/// does.
		/// </summary>
		public ItemStack Fuel
		{ 
			get { return _furnaceContents[1]; }
			set { _furnaceContents[1] = value; }
		}

        public FurnaceProcess FuelBurningProcess { get; private set; }
        public FurnaceProcess ItemBurningProcess { get; private set; }

		public ItemStack Result
		{
			get { return _furnaceContents[2]; }
			set { _furnaceContents[2] = value; }
		}

		public ItemStack Source
		{
			get { return _furnaceContents[0]; }
			set { _furnaceContents[0] = value; }
		}

	    public override TileEntityType Type { get { return TileEntityType.Furnace; } }

        /// <summary>
        /// The processes are read even when the inventory is absent, but furnace itself must be
        /// present in the message.
        /// </summary>
        public override void Initialize(pBlockEntity blockEntity)
        {
            base.Initialize(blockEntity);

            if (blockEntity.inventory != null)
            {
                var itemStack = blockEntity.inventory.item_stacks;
                // Slots are filled from last to first, so update events arrive in descending slot
                // order. At most FurnaceSize stacks fit.
                for (var i = itemStack.Count-1; i >= 0 ; i--)
                {
                    if (itemStack[i].item.type != (uint)pItemType.AIR)
                    {
                        // No color value is passed; the last argument is always 0.
                        _furnaceContents[i] = _itemStackFactory.CreateItemStack(
                            (ushort)itemStack[i].item.type,
                            (byte)itemStack[i].size,
                            (short)itemStack[i].item.metadata,
                            0
                        );
                    }
                    else
                    {
                        _furnaceContents[i] = null;
                    }
                    OnNotifyUpdateTileEntity(i);
                }
            }

            // A missing process leaves the earlier values in place; a fresh instance has inactive
            // and zero times.
            if(blockEntity.furnace.item_burning_process != null) 
            {
                ItemBurningProcess.Initialize(
                    blockEntity.furnace.item_burning_process.is_active,
                    blockEntity.furnace.item_burning_process.start_time, 
                    blockEntity.furnace.item_burning_process.end_time
                );
            }

            if(blockEntity.furnace.fuel_burning_process != null) 
            {
                FuelBurningProcess.Initialize(
                    blockEntity.furnace.fuel_burning_process.is_active,
                    blockEntity.furnace.fuel_burning_process.start_time, 
                    blockEntity.furnace.fuel_burning_process.end_time
                );
            }
        }
    }
}
