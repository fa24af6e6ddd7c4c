/*
 * Private chest holding 27 slots filled from an ItemStack array instead of a network message, with
 * a slot update raised on each write.
 */
using Planet.Enums;
using Planet.Model.Map.Item;

namespace Planet.Model.Entity.TileEntity
{
    /// <summary>
    /// Private chest TileEntity
    /// </summary>
    public class PrivateChestTileEntity : TileEntity, IPrivateChestTileEntity
    {
        public const int ChestSize = 27;

        private readonly ItemStack[] _privateChestContents = new ItemStack[ChestSize];

        public PrivateChestTileEntity() { }

        public override ItemStack this[int index]
        {
            get
            {
                return _privateChestContents[index];
            }
        }

        public override TileEntityType Type { get { return TileEntityType.PrivateChest; } }

        /// <summary>
        /// The array must contain at least ChestSize entries, and each one is stored and announced
        /// in slot order.
        /// </summary>
        public void Initialize(ItemStack[] inventory)
        {
            for (var i = 0; i < ChestSize; i++)
                UpdateSlot(inventory[i], i);
        }

        /// <summary>
        /// The stack is stored as given, and null empties the slot.
        /// </summary>
        public void UpdateSlot(ItemStack itemStack, int slot)
        {
            _privateChestContents[slot] = itemStack;
            OnNotifyUpdateTileEntity(slot);
        }
    }
}
