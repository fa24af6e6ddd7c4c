/*
 * Brewing stand state built from a network block entity: five item slots, a brewing process and a
 * fuel level. Initialize first lets the base check the type and set positions. It then fills slots
 * by index from the message, raising a slot update for each, and afterwards reads the
 * brewing_stand process and fuel.
 */
using Planet.Enums;
using Planet.Model.Map.Item;
using Planet.Model.Network.Protobuf.Elements;
using protocol;

namespace Planet.Model.Entity.TileEntity
{
    /// <summary>
    /// Brewing TileEntity
    /// </summary>
    public class BrewingTileEntity : TileEntity, IBrewingTileEntity
	{
        public const int BrewingSize = 5;
        private readonly IItemStackFactory _itemStackFactory;
        /// <summary>
        /// Empty slots are null.
        /// </summary>
        private readonly ItemStack[] _brewingContents = new ItemStack[BrewingSize];
        
        public BrewingTileEntity(IItemStackFactory itemStackFactory)
		{
            _itemStackFactory = itemStackFactory;
            BrewingProcess = new FurnaceProcess();
		}

		/// <summary>
		/// The index must be 0 to 4.
		/// </summary>
		public override ItemStack this[int i]
		{
            get { return _brewingContents[i]; }
		}

		public FurnaceProcess BrewingProcess { get; protected set; }
	    public float FuelBurningProcess { get; protected set; }
        public bool IsBurningActive { get; protected set; }

	    public override TileEntityType Type { get { return TileEntityType.Brewing; } }

        /// <summary>
        /// If the message has no inventory, only the base fields change and the brewing data is not
        /// read.
        /// </summary>
        public override void Initialize(pBlockEntity blockEntity)
        {
            base.Initialize(blockEntity);

            if (blockEntity.inventory != null)
            {
                var itemStack = blockEntity.inventory.item_stacks;
                // Stack i goes to slot i, so the message may carry at most BrewingSize stacks.
                // Slots beyond the message count keep their previous contents.
                for (int i = 0; i < itemStack.Count; i++)
                {
                    if (itemStack[i].item.type != (uint)pItemType.AIR) {
                        // No color value is passed here; the last argument is always 0.
                        _brewingContents[i] = _itemStackFactory.CreateItemStack(
                            (ushort)itemStack[i].item.type, 
                            (byte)itemStack[i].size, 
                            (short)itemStack[i].item.metadata,
                            0
                        );
                    }
                    else 
                    {
                        _brewingContents[i] = null;
                    }
                    OnNotifyUpdateTileEntity(i);
                }

                // brewing_stand is read without a null check and must be present whenever an
                // inventory is. A missing process leaves the previous process values in place.
                if(blockEntity.brewing_stand.brewing_process != null) 
                {
                    BrewingProcess.Initialize(
                        blockEntity.brewing_stand.brewing_process.is_active, 
                        blockEntity.brewing_stand.brewing_process.start_time,
                        blockEntity.brewing_stand.brewing_process.end_time
                    );
                }

                // The fuel level is copied only when the message marks it as set, and burning
                // counts as active for any level above 0.
                if(blockEntity.brewing_stand.fuelLevelSpecified) {
                    FuelBurningProcess = blockEntity.brewing_stand.fuelLevel;
                    IsBurningActive = blockEntity.brewing_stand.fuelLevel > 0;
                }
            }
        }
    }
}
