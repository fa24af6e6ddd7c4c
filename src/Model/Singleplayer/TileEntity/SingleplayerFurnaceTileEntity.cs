/*
 * Simulates a furnace with three slots: 0 is the input, 1 is fuel and 2 is the output. Each tick
 * Update counts FurnaceBurnTime down and lights the next fuel item when the fire is out and a
 * smelt is possible. While burning it advances FurnaceCookTime, and at 200 it moves one smelting
 * result into the output. CanSmelt, backed by the recipe service, gates both lighting fuel and
 * cooking. Listeners get a state event when the burning flag flips or ApplyChange runs, and an
 * inventory event tagged with a FurnaceState stage.
 */
using System;
using Planet.Controller;
using Planet.Enums;
using Planet.Model.Map.Item;
using LibNbt.Tags;
using protocol;

namespace Planet.Model.Singleplayer.TileEntity
{
    public class SingleplayerFurnaceTileEntity : SingleplayerTileEntityInventory, ITicksUpdatedTileEntity, ISingleplayerFurnaceTileEntity
    {
        private readonly IItemStackFactory _itemStackFactory;
        private readonly IFurnaceRecipesService _furnaceRecipesService;

        public const int FurnaceSize = 3;

        private readonly ItemStack[] _furnaceContents = new ItemStack[FurnaceSize];

        public SingleplayerFurnaceTileEntity(IItemStackFactory itemStackFactory, IFurnaceRecipesService furnaceRecipesService)
        {
            _itemStackFactory = itemStackFactory;
            _furnaceRecipesService = furnaceRecipesService;
        }

        /// <summary>
        /// Ticks of fire left. CurrentItemBurnTime keeps the full burn time of the fuel item now
        /// burning, and FurnaceCookTime counts from 0 to 200 for the item now cooking.
        /// </summary>
        public int FurnaceBurnTime { get; private set; }
        public int CurrentItemBurnTime { get; private set; }
        public int FurnaceCookTime { get; private set; }

        public override pBlockEntityType Type
        {
            get { return pBlockEntityType.Furnace; }
        }

        public override bool TicksUpdated
        {
            get { return true; }
        }

        public override void ReadfromNbtFile(NbtCompound tileEntityCompound)
        {
            base.ReadfromNbtFile(tileEntityCompound);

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
                _furnaceContents[slot] = itemStack;
            }

            // The NBT tag names differ from the property names: BurnTime, CurrentItemBurnTime and
            // CookTime.
            FurnaceBurnTime = tileEntityCompound.Get<NbtShort>("BurnTime").Value;
            CurrentItemBurnTime = tileEntityCompound.Get<NbtShort>("CurrentItemBurnTime").Value;
            FurnaceCookTime = tileEntityCompound.Get<NbtShort>("CookTime").Value;
        }

        public override void WriteToNbtFile(NbtCompound tileEntityCompound)
        {
            base.WriteToNbtFile(tileEntityCompound);
            
            tileEntityCompound.Tags.Add(new NbtShort("BurnTime", (short) FurnaceBurnTime));
            tileEntityCompound.Tags.Add(new NbtShort("CurrentItemBurnTime", (short) CurrentItemBurnTime));
            tileEntityCompound.Tags.Add(new NbtShort("CookTime", (short) FurnaceCookTime));

            var itemsListTag = new NbtList();
            for (int i = 0; i < _furnaceContents.Length; i++)
            {
                if (_furnaceContents[i] != null)
                {
                    var itemCompound = new NbtCompound();
                    itemCompound.Tags.Add(new NbtByte("Slot", (byte)i));
                    _furnaceContents[i].WriteToNbtFile(itemCompound);
                    itemsListTag.Tags.Add(itemCompound);
                }
            }

            tileEntityCompound.Tags.Add(new NbtList("Items", itemsListTag.Tags, NbtTagType.TAG_List));
        }

        /// <summary>
        /// After an inventory edit, a half-cooked item that can no longer smelt loses its progress;
        /// listeners get the state event here, not the inventory event.
        /// </summary>
        public override void ApplyChange()
        {
            if (CanSmelt == false && FurnaceCookTime > 0)
                FurnaceCookTime = 0;
            DoNotifyChangeStateTileEntity();
        }

        public event Action<ISingleplayerFurnaceTileEntity> NotifyChangeStateTileEntity;
        /// <summary>
        /// A separate event from the base class event of the same name, and it carries a
        /// FurnaceState; this class raises only this one.
        /// </summary>
        public event Action<ISingleplayerFurnaceTileEntity, FurnaceState> NotifyChangeInventoryTileEntity;

        public override string Id
        {
            get { return TileEntityType.Furnace.ToString(); }
        }

        public override ItemStack[] Inventory
        {
            get { return _furnaceContents; }
        }

        public void Update()
        {
            // Burning state before this tick, compared at the end so the state event fires only
            // when the fire lights or goes out.
            bool flag = FurnaceBurnTime > 0;

            if (IsBurning)
                FurnaceBurnTime--;

            // Fuel is taken only when the fire is out and there is something to smelt, so a
            // furnace with fuel but no valid input sits idle. Both timers receive the fuel's burn
            // time. Slot 1 may be null at this point, which is why the check below guards the
            // shrink.
            if(FurnaceBurnTime == 0 && CanSmelt)
            {
                CurrentItemBurnTime = FurnaceBurnTime = _furnaceRecipesService.GetItemBurnTime(_furnaceContents[1]);
                if (FurnaceBurnTime > 0 && _furnaceContents[1] != null)
                {
                    // Shrink fuel
                    _furnaceContents[1].SetStackSize((byte)(_furnaceContents[1].StackSize - 1));
                    if (_furnaceContents[1].StackSize == 0)
                    {
                        _furnaceContents[1] = null;
                    }
                    DoNotifyChangeInventoryTileEntity(FurnaceState.FuelBurningStart);
                }

            }

            // Cooking needs both fire and a valid smelt; losing either resets FurnaceCookTime to
            // 0, so a partly cooked item starts over. Example: a fuel burn time of 200 lit on the
            // same tick cooking starts gives exactly one smelt, since cook time reaches 200 when
            // one tick of fire remains.
            if (IsBurning && CanSmelt)
            {
                // ItemBurningStart fires on the first cook tick of each item.
                if (FurnaceCookTime == 0)
                    DoNotifyChangeInventoryTileEntity(FurnaceState.ItemBurningStart);

                FurnaceCookTime++;
                if (FurnaceCookTime == 200)
                {
                    FurnaceCookTime = 0;
                    SmeltItem();
                    DoNotifyChangeInventoryTileEntity(FurnaceState.ItemBurningFinish);
                }
            }
            else
            {
                FurnaceCookTime = 0;
            }

            if (flag != FurnaceBurnTime > 0)
                DoNotifyChangeStateTileEntity();
        }

        private void DoNotifyChangeStateTileEntity()
        {
            if (NotifyChangeStateTileEntity != null) NotifyChangeStateTileEntity(this);
        }

        private void DoNotifyChangeInventoryTileEntity(FurnaceState furnaceState)
        {
            if (NotifyChangeInventoryTileEntity != null) NotifyChangeInventoryTileEntity(this, furnaceState);
        }

        public override ItemStack this[int index]
        {
            get { return _furnaceContents[index]; }
            set { _furnaceContents[index] = value; }
        }

        public override System.Collections.Generic.List<int> AddItemStack(ItemStack itemStack, byte count)
        {
            return null;
        }

        public bool IsBurning
        {
            get { return FurnaceBurnTime > 0; }
        }

        public int InventoryStackLimit
        {
            get { return 64; }
        }

        /// <summary>
        /// Smelting is possible when the input has a recipe result and the output slot is either
        /// empty or holds an equal item with room for one more result. That room must fit under
        /// both 64 and the result's MaxStackSize. Example: output 63 with a result of size 1 gives
        /// 64, which is allowed; output 64 would give 65, which is blocked.
        /// </summary>
        private bool CanSmelt
        {
            get
            {
                if (_furnaceContents[0] == null)
                    return false;
                var itemstack = _furnaceRecipesService.GetSmeltingResult(_furnaceContents[0]);
                if (itemstack == null)
                    return false;
                if (_furnaceContents[2] == null)
                    return true;
                if (!_furnaceContents[2].IsItemEqual(itemstack, true))
                    return false;
                var totalSize = _furnaceContents[2].StackSize + itemstack.StackSize;

                return (totalSize <= InventoryStackLimit && totalSize <= itemstack.MaxStackSize);
            }
        }

        /// <summary>
        /// Checks CanSmelt again, then adds one result to the output: a clone of it into an empty
        /// slot, otherwise its StackSize onto the existing stack. It then removes one input item
        /// and clears slot 0 when the stack reaches 0.
        /// </summary>
        private void SmeltItem()
        {
            if (!CanSmelt)
                return;
            var itemstack = _furnaceRecipesService.GetSmeltingResult(_furnaceContents[0]);
            if (_furnaceContents[2] == null)
            {
                _furnaceContents[2] = itemstack.Clone();
            }
            else if (_furnaceContents[2].IsItemEqual(itemstack, true))
            {
                _furnaceContents[2].IncreaseItemCount(itemstack.StackSize);
            }

            _furnaceContents[0].DecreaseItemCount(1);

            if (_furnaceContents[0].StackSize <= 0)
                _furnaceContents[0] = null;
        }
    }
}
