/*
 * Stores a 27-slot chest inventory and saves it to NBT as a list of slot-tagged items.
 * AddItemStack moves a count of items in from another stack. Each pass tops up the first matching
 * stack that is not full, falling back to the first empty slot, and subtracts what landed there
 * from both the count and the source stack. It returns the indices it wrote to, in order.
 * ApplyChange only raises the base class's inventory change event.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Item;
using Planet.Tools.Map;
using LibNbt.Tags;
using protocol;

namespace Planet.Model.Singleplayer.TileEntity
{
    public class SingleplayerChestTileEntity : SingleplayerTileEntityInventory
    {
        public const int ChestSize = 27;
        private readonly IItemStackFactory _itemStackFactory;
        private readonly ItemStack[] _chestContents = new ItemStack[ChestSize];

        public SingleplayerChestTileEntity(IItemStackFactory itemStackFactory)
        {
            _itemStackFactory = itemStackFactory;
        }

        public override ItemStack[] Inventory
        {
            get { return _chestContents; }
        }

        public override pBlockEntityType Type
        {
            get { return pBlockEntityType.Chest; }
        }

        public override void ReadfromNbtFile(NbtCompound tileEntityCompound)
        {
            base.ReadfromNbtFile(tileEntityCompound);

            // Each entry gives Slot, Id, Count, Damage and an optional RGB; Slot must be below
            // ChestSize.
            NbtList nbtList = tileEntityCompound.Get<NbtList>("Items");
            for (int nbtItemNr = 0; nbtItemNr < nbtList.Tags.Count; nbtItemNr++)
            {
                var nbtTag = nbtList[nbtItemNr];
                var compound = nbtTag.Query<NbtCompound>(string.Empty);
                var slot = compound.Get<NbtByte>("Slot").Value;
                var id = compound.Get<NbtShort>("Id").Value;
                var count = compound.Get<NbtByte>("Count").Value;
                var damage = compound.Get<NbtShort>("Damage").Value;

                var rgb = 0;
                if (compound.Tags.Exists(t => t.Query<NbtInt>("/RGB") != null))
                    rgb = compound.Get<NbtInt>("RGB").Value;

                var itemStack = _itemStackFactory.CreateItemStack(id, count, damage, rgb);
                _chestContents[slot] = itemStack;
            }
        }

        public override void WriteToNbtFile(NbtCompound tileEntityCompound)
        {
            base.WriteToNbtFile(tileEntityCompound);

            // Only occupied slots are written, each with its index, so gaps between items survive
            // a reload.
            var itemsListTag = new NbtList();
            for (int i = 0; i < _chestContents.Length; i++)
            {
                if (_chestContents[i] != null)
                {
                    var itemCompound = new NbtCompound();
                    itemCompound.Tags.Add(new NbtByte("Slot", (byte)i));
                    _chestContents[i].WriteToNbtFile(itemCompound);
                    itemsListTag.Tags.Add(itemCompound);
                }
            }

            tileEntityCompound.Tags.Add(new NbtList("Items", itemsListTag.Tags, NbtTagType.TAG_List));
        }

        public override void ApplyChange()
        {
            DoNotifyUpdateTileEntity(this);
        }

        public override string Id
        {
            get { return TileEntityType.Chest.ToString(); }
        }

        public override ItemStack this[int index]
        {
            get { return _chestContents[index]; }
            set { _chestContents[index] = value; }
        }

        /// <summary>
        /// Stops when count reaches 0 or no slot can take more; any remainder stays in the caller's
        /// stack. Example: count 20 with slot 3 holding the same item at 60 of 64. If
        /// IncreaseItemCount adds 4, count drops to 16, and the next pass finds slot 3 full and
        /// puts a clone sized 16 into the first empty slot.
        /// </summary>
        public override System.Collections.Generic.List<int> AddItemStack(ItemStack itemStack, byte count)
        {
            List<int> chestSlots = new List<int>();
            do
            {
                int itemIndex = GetAvailableIndex(itemStack);
                if (itemIndex == -1)
                    break;
                chestSlots.Add(itemIndex);

                // If current itemStack in ChestContents is null set a new itemStack (clone from
                // ItemStack in opened container) in Chest in that Index
                var chestItemStack = _chestContents[itemIndex];
                // Number of items placed into the chosen slot in this pass.
                byte itemCount;
                if (chestItemStack == null)
                {
                    // An empty slot receives a clone sized to the whole remaining count, so that
                    // pass places everything left.
                    var newItem = itemStack.Clone();
                    newItem.SetStackSize(count);
                    this[itemIndex] = newItem;
                    itemCount = count;
                }
                else // else use current item in Chest in that index
                    itemCount = chestItemStack.IncreaseItemCount(count);
                // The value from IncreaseItemCount is taken as the amount that fit, and that
                // amount leaves both the source stack and count.
                itemStack.DecreaseItemCount(itemCount);
                count -= itemCount;
            } while (count > 0);
            return chestSlots;
        }

        /// <summary>
        /// A slot qualifies only if it holds an equal, stackable item below its MaxStackSize, so
        /// partial stacks fill before new slots are opened.
        /// </summary>
        private int GetFirstAvailableStackIndex(ItemStack itemStack)
        {
            for (int i = 0; i < _chestContents.Length; i++)
            {
                var item = this[i];
                if (item != null && item.IsItemEqual(itemStack, true) && item.IsStackable && item.StackSize < item.MaxStackSize)
                {
                    return i;
                }
            }
            return -1;
        }

        private int FirstEmptyStackIndex
        {
            get
            {
                for (int i = 0; i < _chestContents.Length; i++)
                {
                    if (this[i] == null)
                        return i;
                }
                return -1;
            }
        }

        /// <summary>
        /// Prefers topping up an existing stack; returns -1 only when there is neither a matching
        /// partial stack nor an empty slot.
        /// </summary>
        private int GetAvailableIndex(ItemStack itemStack)
        {
            var index = GetFirstAvailableStackIndex(itemStack);
            return index != -1 ? index : FirstEmptyStackIndex;
        }
    }
}
