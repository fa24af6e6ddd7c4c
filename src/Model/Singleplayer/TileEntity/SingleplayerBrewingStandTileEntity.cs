/*
 * Models a brewing stand with five slots: slot 0 holds the ingredient, slots 1 to 3 hold bottles
 * and slot 4 holds fuel. Each tick Update asks CanBrewing whether a recipe applies. It spends one
 * brewing charge when a brew starts, and after 200 ticks it replaces each matching bottle with the
 * recipe result and uses up one ingredient. Charges live in _brewingCount; one fuel item gives 10,
 * and reading BrewingCount at zero loads the next item. ApplyChange, called after inventory edits,
 * cancels a brew that can no longer finish, and items, charges and progress round-trip through
 * NBT.
 */
using Planet.Controller;
using Planet.Enums;
using Planet.Model.Map.Item;
using LibNbt.Tags;
using protocol;

namespace Planet.Model.Singleplayer.TileEntity
{
    public class SingleplayerBrewingStandTileEntity : SingleplayerTileEntityInventory, ITicksUpdatedTileEntity, ISingleplayerBrewingStandTileEntity
    {

        /// <summary>
        /// Divisor for BrewingFuelLevel; it matches the literal 10 that the BrewingCount getter
        /// refills to, so a freshly loaded fuel item reads as 1.0.
        /// </summary>
        public const float BrewingFuelCount = 10f;

        public const int BrewingSize = 5;

        private readonly IBrewingRecipesService _brewingRecipesService;
        /// <summary>
        /// Indexed by slot: 0 ingredient, 1 to 3 bottles, 4 fuel; null means the slot is empty.
        /// </summary>
        private readonly ItemStack[] _brewingContents = new ItemStack[BrewingSize];
        private readonly IItemStackFactory _itemStackFactory;
        private int _brewingCount;

        public SingleplayerBrewingStandTileEntity(IBrewingRecipesService brewingRecipesService, IItemStackFactory itemStackFactory)
        {
            _brewingRecipesService = brewingRecipesService;
            _itemStackFactory = itemStackFactory;
        }

        public override ItemStack this[int index]
        {
            get { return _brewingContents[index]; }
            set { _brewingContents[index] = value; }
        }

        public override string Id
        {
            get { return TileEntityType.Brewing.ToString(); }
        }

        /// <summary>
        /// The getter has a side effect: when no charges are left and slot 4 holds fuel, it sets 10
        /// charges and removes one fuel item, clearing the slot when the stack reaches 0. Any read,
        /// including BrewingFuelLevel, can therefore consume fuel. Example: count 0 and a fuel
        /// stack of 3 returns 10 and leaves a stack of 2.
        /// </summary>
        public int BrewingCount
        {
            get
            {
                if (_brewingCount == 0 && _brewingContents[4] != null)
                {
                    // insert fuel
                    _brewingCount = 10;
                    if (_brewingContents[4] != null)
                    {
                        _brewingContents[4].SetStackSize((byte)(_brewingContents[4].StackSize - 1));
                        if (_brewingContents[4].StackSize == 0)
                        {
                            _brewingContents[4] = null;
                        }
                    }
                }
                return _brewingCount;
            }
            protected set { _brewingCount = value; }
        }

        /// <summary>
        /// Fraction of one fuel item's charges left; for example, 7 charges give 0.7.
        /// </summary>
        public float BrewingFuelLevel
        {
            get { return BrewingCount / BrewingFuelCount; }
        }

        public int BrewingProgress { get; protected set; }

        public override ItemStack[] Inventory
        {
            get { return _brewingContents; }
        }

        public override bool TicksUpdated
        {
            get { return true; }
        }

        public override pBlockEntityType Type
        {
            get { return pBlockEntityType.Brewing; }
        }

        public override void ApplyChange()
        {
            // An inventory edit can remove the ingredient or bottles mid-brew; resetting progress
            // to 0 makes the next Update start over and spend a fresh charge.
            if (BrewingProgress > 0 && CanBrewing() == false)
                BrewingProgress = 0;

            DoNotifyUpdateTileEntity(this);
        }

        public override void ReadfromNbtFile(NbtCompound tileEntityCompound)
        {
            base.ReadfromNbtFile(tileEntityCompound);

            // Each list entry is a compound with Slot, Id, Count, Damage and an optional RGB; Slot
            // must be below BrewingSize for the array write to succeed.
            NbtList nbtList = tileEntityCompound.Get<NbtList>("Items");
            for (int nbtItemNr = 0; nbtItemNr < nbtList.Tags.Count; nbtItemNr++)
            {
                var nbtTag = nbtList[nbtItemNr];
                var compound = nbtTag.Query<NbtCompound>(string.Empty);
                var slot = compound.Get<NbtByte>("Slot").Value;
                var id = compound.Get<NbtShort>("Id").Value;
                var count = compound.Get<NbtByte>("Count").Value;
                var damage = compound.Get<NbtShort>("Damage").Value;

                // RGB is optional; without it the factory receives 0.
                var rgb = 0;
                if(compound.Tags.Exists(t => t.Query<NbtInt>("/RGB") != null))
                    rgb = compound.Get<NbtInt>("RGB").Value;

                var itemStack = _itemStackFactory.CreateItemStack(id, count, damage, rgb);
                _brewingContents[slot] = itemStack;
            }

            // Charges and progress go in through the setters, which never run the fuel refill in
            // the getter.
            BrewingCount = tileEntityCompound.Get<NbtShort>("BrewingCount").Value;
            BrewingProgress = tileEntityCompound.Get<NbtShort>("BrewingProgress").Value;
        }

        public override void WriteToNbtFile(NbtCompound tileEntityCompound)
        {
            base.WriteToNbtFile(tileEntityCompound);
            
            // Reads the field rather than the property, so saving never consumes fuel.
            tileEntityCompound.Tags.Add(new NbtShort("BrewingCount", (short)_brewingCount));
            tileEntityCompound.Tags.Add(new NbtShort("BrewingProgress", (short)BrewingProgress));

            // Empty slots are skipped, and each stored item carries its slot index so
            // ReadfromNbtFile can put it back in place.
            var itemsListTag = new NbtList();
            for (int i = 0; i < _brewingContents.Length; i++)
            {
                if (_brewingContents[i] != null)
                {
                    var itemCompound = new NbtCompound();
                    itemCompound.Tags.Add(new NbtByte("Slot", (byte)i));
                    _brewingContents[i].WriteToNbtFile(itemCompound);
                    itemsListTag.Tags.Add(itemCompound);
                }
            }

            tileEntityCompound.Tags.Add(new NbtList("Items", itemsListTag.Tags, NbtTagType.TAG_List));
        }

        public override System.Collections.Generic.List<int> AddItemStack(ItemStack itemStack, byte count)
        {
            return null;
        }

        public void Update()
        {
            if (CanBrewing())
            {
                // Progress 0 means a new brew: one charge is spent and progress moves to 1.
                // CanBrewing accepts progress above 0, so the brew keeps running even after the
                // charges reach zero. Trace: count 10 and progress 0 become count 9 and progress
                // 1, and 199 more ticks reach 200.
                if (BrewingProgress == 0)
                {
                    BrewingCount--;
                    BrewingProgress++;

                    DoNotifyUpdateTileEntity(this);
                }
                else
                {
                    BrewingProgress++;
                    if (BrewingProgress == 200)
                    {
                        BrewingProgress = 0;
                        // A bottle with no result for this ingredient is left unchanged. Slot 0 is
                        // non-null here because CanBrewing returned true at the start of this
                        // tick.
                        for (int i = 1; i <= 3; i++)
                        {
                            if (_brewingContents[i] != null)
                            {
                                var brewingResult = _brewingRecipesService.GetBrewingResult(_brewingContents[0], _brewingContents[i]);
                                if (brewingResult != null)
                                    _brewingContents[i] = brewingResult;
                            }
                        }

                        // One ingredient is used per finished brew, however many bottles changed.
                        _brewingContents[0].DecreaseItemCount(1);
                        if (_brewingContents[0].StackSize <= 0)
                            _brewingContents[0] = null;

                        DoNotifyUpdateTileEntity(this);
                    }
                }
            }
        }

        /// <summary>
        /// True only when a brew is in progress or fuel remains, an ingredient is present, and at
        /// least one bottle slot pairs with it in a recipe. Checking BrewingCount can consume a fuel item.
        /// </summary>
        protected bool CanBrewing()
        {
            if (BrewingProgress > 0 || BrewingCount > 0)
            {
                if (_brewingContents[0] == null)
                    return false;
                for (int i = 1; i <= 3; i++)
                {
                    if (_brewingContents[0] != null && _brewingContents[i] != null && _brewingRecipesService.CheckBrewingPossible(_brewingContents[0], _brewingContents[i]))
                        return true;
                }
            }
            return false;
        }
    }
}
