/*
 * Base for windows showing a block's inventory beside the player's. The constructor wires the
 * view's slot-tap and update events; Show stores the block, hands it to the view, initializes on
 * the first call only, then shows the view and has the subclass refresh the player's side through
 * UpdateView. A tapped slot is turned into a copy of its stack, cut to the requested count, and
 * raised again with the block. Release unhooks the view events and drops outside handlers.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Entity;
using Planet.Controller.Game.Toolbox.CraftWindow;
using Planet.Controller.Shared.AdsTools;
using Planet.Model.Entity.TileEntity;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using Planet.View;
using Planet.View.Game.Toolbox.ChestWindow;
using Uniject.Interface;

namespace Planet.Controller.Game.Toolbox.ChestWindow
{
    /// <summary>
    /// Base of the windows of a block's inventory (chest, furnace, brewing stand) shown beside the
    /// player's inventory. A tapped slot is reported as the stack to move: taken from the block
    /// when it goes to the player, from the player's inventory otherwise.
    /// </summary>
    public abstract class TileEntityWindowController : ToolboxWindowController, ITileEntityWindowController
    {
        private readonly ITileEntityWindowView _view;
        private readonly IPlayerController _playerController;

        protected TileEntityWindowController(ITileEntityWindowView view, IViewStack viewStack, IPlayerController playerController,
            IAdsToolsController adsToolsController)
            : base(view, viewStack, adsToolsController)
        {
            _view = view;
            _playerController = playerController;
            // Both subscriptions are undone in Release; Updated calls the subclass's UpdateView
            // directly.
            _view.TileEntitySlotClicked += ViewOnTileEntitySlotClicked;
            _view.Updated += UpdateView;
        }

        public event Action<ITileEntity, ItemStack, int, bool, int> TileEntitySlotClicked;

        protected ITileEntity TileEntity { get; private set; }

        protected IInventoryPlayer PlayerInventory
        {
            get { return _playerController.InventoryController.Inventory; }
        }

        public override void Initialize()
        {
            // The view is sized for the player's inventory before the base initialization runs.
            _view.Initialize(PlayerInventory.MaxInventorySize);
            base.Initialize();
        }

        public void Show(ITileEntity tileEntity)
        {
            // The block is stored and passed to the view before initializing and refreshing, so
            // both already see the new block.
            TileEntity = tileEntity;
            _view.SetTileEntity(tileEntity);
            if (!Initialized)
            {
                Initialize();
            }
            ShowView(true);
            UpdateView();
        }

        /// <summary>
        /// Shows the player's side of the window anew.
        /// </summary>
        public abstract void UpdateView();

        public override IList<IReleasable> Release()
        {
            _view.TileEntitySlotClicked -= ViewOnTileEntitySlotClicked;
            _view.Updated -= UpdateView;
            // Clearing the event drops every outside handler at once.
            TileEntitySlotClicked = null;
            return base.Release();
        }

        /// <summary>
        /// The slots of the player's main inventory that pass the filter, empty ones left out.
        /// </summary>
        protected List<InventorySlot> GetPlayerSlots(Func<ItemStack, bool> filter)
        {
            var slots = new List<InventorySlot>();
            ItemStack[] inventory = PlayerInventory.MainInventory;
            // Scans only as far as both the array and the maximum size reach: an array of 40 with
            // a maximum of 36 gives 36 slots.
            int size = Math.Min(inventory.Length, PlayerInventory.MaxInventorySize);
            for (int i = 0; i < size; i++)
            {
                ItemStack itemStack = inventory[i];
                if (itemStack != null && itemStack.Item != null && filter(itemStack))
                {
                    // The slot keeps its position in the inventory, not its place in the filtered
                    // list.
                    slots.Add(new InventorySlot(i, itemStack));
                }
            }
            return slots;
        }

        private void ViewOnTileEntitySlotClicked(ITileEntity tileEntity, int index, int count, bool toPlayerInventory, int targetSlot)
        {
            // A move to the player takes from the block's slot; any other move takes from the
            // player's slot of the same index.
            ItemStack source = toPlayerInventory ? tileEntity[index] : PlayerInventory.MainInventory[index];
            if (source == null || count <= 0)
            {
                return;
            }

            ItemStack itemStack = source.Clone();
            // The copy is cut to what the slot holds: a count of 10 on a stack of 4 gives 4. The
            // source stack itself is left unchanged.
            itemStack.SetStackSize((byte) Math.Min(count, source.StackSize));

            if (TileEntitySlotClicked != null)
            {
                TileEntitySlotClicked(tileEntity, itemStack, index, toPlayerInventory, targetSlot);
            }
        }
    }
}
