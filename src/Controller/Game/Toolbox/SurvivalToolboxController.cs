/*
 * Survival-mode toolbox that adds craft, armor, furnace, brewing, chest, private chest and status
 * effect windows to the hotbar and inventory window handled by ToolboxController. The constructor
 * subscribes to the sub-windows' events and relays them outward: slot clicks as
 * TileEntitySlotClicked, armor changes as ArmorChanged, long presses as
 * InventoryToolButtonLongPressed, and a closing sub-window as a window state change.
 * WindowIsShowing is the shared flag: the Show methods set it, and OnWindowStateChanged reads it
 * to decide whether to hide every sub-window and raise ToolboxWindowClosed. Initialize must run
 * before the windows are used, and Release unsubscribes and nulls the sub-window fields.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Game.Toolbox.ArmorWindow;
using Planet.Controller.Game.Toolbox.BrewingWindow;
using Planet.Controller.Game.Toolbox.ChestWindow;
using Planet.Controller.Game.Toolbox.CraftWindow;
using Planet.Controller.Game.Toolbox.FurnaceWindow;
using Planet.Controller.Game.Toolbox.Hotbar;
using Planet.Controller.Game.Toolbox.InventoryWindow;
using Planet.Controller.Game.Toolbox.PrivateChestWindow;
using Planet.Controller.Game.Toolbox.StatusEffectWindow;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Entity.TileEntity;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using Planet.Model.StatusEffects;
using Planet.Tools;
using Planet.View;
using Planet.View.Game.Toolbox;
using Planet.View.Shared.ToolButton;
using Uniject.Interface;
using SurvivalInventoryWindowInterface = Planet.Controller.Game.Toolbox.SurvivalInventoryWindow.SurvivalInventoryWindow.ISurvivalInventoryWindowController;

namespace Planet.Controller.Game.Toolbox
{
    public class SurvivalToolboxController : ToolboxController, ISurvivalToolboxController
    {
        public event Action<IToolButton> ArmorChanged;
        public event Action<IToolButton> InventoryToolButtonLongPressed;
        public event Action<ITileEntity, ItemStack, int, bool, int> TileEntitySlotClicked;
        public event Action ToolboxWindowClosed;

        /// <summary>
        /// Copied once in Initialize from the hotbar controller, so a later change in the hotbar's
        /// width is not reflected here.
        /// </summary>
        public int HotbarWidth { get; private set; }

        private IArmorWindowController _armorWindowController;
        private IChestWindowController _chestWindowController;
        private IPrivateChestWindowController _privateChestWindowController;

        private IFurnaceWindowController _furnaceWindowController;
        private IBrewingWindowController _brewingWindowController;
        private readonly SurvivalInventoryWindowInterface _inventoryWindowController;
        private ICraftWindowController _craftWindowController;
        private IStatusEffectsWindowController _statusEffectsWindowController;

        public SurvivalToolboxController(IToolboxView view, IHotbarController hotbarController,
                IInventoryWindowController inventoryWindowController, ICraftWindowController craftWindowController,
                IArmorWindowController armorWindowController, IFurnaceWindowController furnaceWindowController,
                IChestWindowController chestWindowController, IBrewingWindowController brewingWindowController,
                IDelayedStartLauncher delayedStartLauncher, IStatusEffectsWindowController statusEffectsWindowController,
                IPrivateChestWindowController privateChestWindowController)
                : base(view, hotbarController, inventoryWindowController, delayedStartLauncher)
        {
            // base.InventoryWindowController is intentionally different!
            _inventoryWindowController = (SurvivalInventoryWindowInterface) inventoryWindowController;

            _craftWindowController = craftWindowController;
            _armorWindowController = armorWindowController;

            _furnaceWindowController = furnaceWindowController;
            _brewingWindowController = brewingWindowController;

            _statusEffectsWindowController = statusEffectsWindowController;

            // Every sub-window's Closed handler goes to WindowControllerOnClosed, so closing any
            // of them runs the same hide-all path in OnWindowStateChanged.
            _craftWindowController.Closed += WindowControllerOnClosed;
            _armorWindowController.Closed += WindowControllerOnClosed;
            _statusEffectsWindowController.Closed += WindowControllerOnClosed;

            _furnaceWindowController.Closed += WindowControllerOnClosed;
            // Furnace, brewing, chest and private chest all forward slot clicks to
            // OnTileEntitySlotClicked, which shows the item name and re-raises the event with the
            // same arguments.
            _furnaceWindowController.TileEntitySlotClicked += OnTileEntitySlotClicked;

            _brewingWindowController.Closed += WindowControllerOnClosed;
            _brewingWindowController.TileEntitySlotClicked += OnTileEntitySlotClicked;

            _armorWindowController.ArmorChanged += ArmorWindowControllerOnArmorChanged;

            _inventoryWindowController.ButtonClicked += InventoryWindowControllerOnButtonClicked;
            
            _chestWindowController = chestWindowController;
            _chestWindowController.Closed += WindowControllerOnClosed;
            _chestWindowController.TileEntitySlotClicked += OnTileEntitySlotClicked;
            
            _privateChestWindowController = privateChestWindowController;
            _privateChestWindowController.Closed += WindowControllerOnClosed;
            _privateChestWindowController.TileEntitySlotClicked += OnTileEntitySlotClicked;
            
            // Long presses from the hotbar and from the inventory window both end up raising the
            // single InventoryToolButtonLongPressed event.
            HotbarController.ToolButtonLongPress += HotbarControllerOnToolButtonLongPress;
            InventoryWindowController.ToolButtonLongPressed += InventoryWindowControllerOnToolButtonLongPressed;
            
            _inventoryWindowController.EnableArmorButton(true);
        }

        /// <summary>
        /// Handlers are detached before base.Release, which nulls HotbarController and
        /// InventoryWindowController; the unsubscribes from those two fields would throw if they
        /// ran afterwards.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            _inventoryWindowController.ButtonClicked -= InventoryWindowControllerOnButtonClicked;

            _craftWindowController.Closed -= WindowControllerOnClosed;
            _furnaceWindowController.Closed -= WindowControllerOnClosed;
            _furnaceWindowController.TileEntitySlotClicked -= OnTileEntitySlotClicked;

            _brewingWindowController.Closed -= WindowControllerOnClosed;
            _brewingWindowController.TileEntitySlotClicked -= OnTileEntitySlotClicked;

            _chestWindowController.Closed -= WindowControllerOnClosed;
            _chestWindowController.TileEntitySlotClicked -= OnTileEntitySlotClicked;
            
            _privateChestWindowController.Closed -= WindowControllerOnClosed;
            _privateChestWindowController.TileEntitySlotClicked -= OnTileEntitySlotClicked;

            _armorWindowController.Closed -= WindowControllerOnClosed;
            _armorWindowController.ArmorChanged -= ArmorWindowControllerOnArmorChanged;

            HotbarController.ToolButtonLongPress -= HotbarControllerOnToolButtonLongPress;
            InventoryWindowController.ToolButtonLongPressed -= InventoryWindowControllerOnToolButtonLongPressed;

            var list = base.Release();

            // The sub-window controllers are appended after the inventory window and hotbar that
            // the base list already holds, so the caller releases all of them.
            list.Add(_craftWindowController);
            list.Add(_armorWindowController);
            list.Add(_chestWindowController);
            
            list.Add(_furnaceWindowController);
            list.Add(_brewingWindowController);
            list.Add(_statusEffectsWindowController);
            list.Add(_privateChestWindowController);

            // After these nulls, UpdateCraftWindow is the one method that returns quietly; the
            // others would throw a NullReferenceException.
            _privateChestWindowController = null;
            _craftWindowController = null;
            _armorWindowController = null;
            _chestWindowController = null;
            
            _furnaceWindowController = null;
            _brewingWindowController = null;
            _statusEffectsWindowController = null;

            return list;
        }

        /// <summary>
        /// OnWindowStateChanged(false) runs whether or not a window was showing, so
        /// WindowStateChanged(false) is raised on every call.
        /// </summary>
        public void CloseInventory()
        {
            if (WindowIsShowing)
                InventoryWindowController.Close(false);

            OnWindowStateChanged(false);
        }

        public void ShowTileEntityWindow(ITileEntity tileEntity)
        {
            SLogger.LogToReport(SLogger.LogComponents.GUI, string.Format("ShowTileEntityWindow: {0}", tileEntity.Type));

            // WindowIsShowing is set directly, not through OnWindowStateChanged, so
            // WindowStateChanged is not raised when a tile entity window opens. For a type without
            // a case it is still set true before the exception is thrown.
            WindowIsShowing = true;

            switch (tileEntity.Type)
            {
                case TileEntityType.Chest:
                    _chestWindowController.Show(tileEntity);
                    break;

                case TileEntityType.Furnace:
                    _furnaceWindowController.Show(tileEntity);
                    break;

                case TileEntityType.Brewing:
                    _brewingWindowController.Show(tileEntity);
                    break;
                
                case TileEntityType.PrivateChest:
                    _privateChestWindowController.Show(tileEntity);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void ShowWorkbenchWindow()
        {
            SLogger.LogToReport(SLogger.LogComponents.GUI, "ShowWorkbenchWindow");
            WindowIsShowing = true;
            // The workbench shows every recipe type, while the craft button in the inventory
            // window opens CraftRecipeType.Simple.
            _craftWindowController.Show(CraftRecipeType.All);
        }

        public void UpdateCraftWindow(bool enableCraftButton = false)
        {
            // Guards the state after Release, when the craft window field is null.
            if (_craftWindowController == null)
                return;
            
            _craftWindowController.UpdateView(enableCraftButton);
        }

        /// <summary>
        /// Only refreshes the matching window and leaves WindowIsShowing unchanged; types other
        /// than these four throw, as in ShowTileEntityWindow.
        /// </summary>
        public void UpdateTileEntityView(ITileEntity tileEntity)
        {
            switch (tileEntity.Type)
            {
                case TileEntityType.Chest:
                    _chestWindowController.UpdateView();
                    break;

                case TileEntityType.Furnace:
                    _furnaceWindowController.UpdateView();
                    break;

                case TileEntityType.Brewing:
                    _brewingWindowController.UpdateView();
                    break;
                
                case TileEntityType.PrivateChest:
                    _privateChestWindowController.UpdateView();
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void UpdateWeaponInArmorWindow()
        {
            // The weapon is refreshed only while the armor view is visible; a hidden view is not
            // updated here.
            if (_armorWindowController.View.IsShown)
                _armorWindowController.UpdateWeapon();
        }

        public void EnablePlayerRendererInArmorWindow(bool state)
        {
            _armorWindowController.EnablePlayerRenderer(state);
        }

        /// <summary>
        /// All seven sub-windows are hidden first, then base.Close clears WindowIsShowing directly
        /// and hides the inventory window and hotbar, so OnWindowStateChanged and
        /// ToolboxWindowClosed are not triggered from this path.
        /// </summary>
        public override void Close()
        {
            _craftWindowController.Hide();
            _armorWindowController.Hide();
            _furnaceWindowController.Hide();
            _chestWindowController.Hide();
            _brewingWindowController.Hide();
            _statusEffectsWindowController.Hide();
            _privateChestWindowController.Hide();

            base.Close();
        }

        public override void Initialize(IInventoryPlayer inventory)
        {
            // The hotbar is initialized with the inventory first, then HotbarWidth is read from it
            // and each sub-window controller is initialized.
            base.Initialize(inventory);

            HotbarWidth = HotbarController.HotbarWidth;

            _craftWindowController.Initialize();
            _armorWindowController.Initialize();
            _furnaceWindowController.Initialize();
            _chestWindowController.Initialize();
            _brewingWindowController.Initialize();
            _statusEffectsWindowController.Initialize();
            _privateChestWindowController.Initialize();
        }

        public override void UpdateHotBar(int slot, bool selectSlot = true)
        {
            base.UpdateHotBar(slot, selectSlot);
            
            // When selectSlot is true the inventory window selects the same slot, so both views
            // show slot N as selected; with false only the hotbar is updated.
            if (selectSlot)
                _inventoryWindowController.SelectSlot(slot);
        }

        public void UpdateStatusEffects(List<StatusEffect> list)
        {
            _statusEffectsWindowController.UpdateStatusEffects(list);
        }

        /// <summary>
        /// Shows the name of the item now in the armor button on the hotbar label, then re-raises
        /// the change to subscribers.
        /// </summary>
        private void ArmorWindowControllerOnArmorChanged(IToolButton toolButton)
        {
            ShowBlockNameText(toolButton.ItemStack);

            if (ArmorChanged != null)
                ArmorChanged(toolButton);
        }

        private void ShowBlockNameText(ItemStack itemStack)
        {
            // Null stacks and stacks without an item are skipped, so emptying a slot leaves the
            // previous name on the label.
            if (itemStack != null && itemStack.Item != null)
                HotbarController.SetBlockNameText(itemStack.ItemName);
        }

        private void HotbarControllerOnToolButtonLongPress(IToolButton toolButton)
        {
            OnInventoryToolButtonLongPress(toolButton);
        }

        /// <summary>
        /// The inventory window is hidden and replaced by the chosen sub-window; WindowIsShowing
        /// stays true, so closing that sub-window later runs the hide-all path. A button type
        /// without a case throws after the inventory window is already hidden.
        /// </summary>
        protected virtual void InventoryWindowControllerOnButtonClicked(SurvivalInventoryWindowButtonType buttonType)
        {
            InventoryWindowController.Hide();

            SLogger.LogToReport(SLogger.LogComponents.GUI, string.Format("Show inventory window view: {0}", buttonType));

            switch (buttonType)
            {
                case SurvivalInventoryWindowButtonType.Armor:
                    _armorWindowController.ShowView(true);
                    break;

                case SurvivalInventoryWindowButtonType.Craft:
                    _craftWindowController.Show(CraftRecipeType.Simple);
                    break;

                case SurvivalInventoryWindowButtonType.StatusEffect:
                    _statusEffectsWindowController.ShowView(true);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("buttonType");
            }
        }

        private void InventoryWindowControllerOnToolButtonLongPressed(IToolButton toolButton)
        {
            OnInventoryToolButtonLongPress(toolButton);
        }

        /// <summary>
        /// Arguments are forwarded unchanged; only the item name display is added.
        /// </summary>
        private void OnTileEntitySlotClicked(ITileEntity tileEntity, ItemStack itemStack, int index,
                bool toPlayerInventory, int targetSlot)
        {
            ShowBlockNameText(itemStack);

            if (TileEntitySlotClicked != null)
                TileEntitySlotClicked(tileEntity, itemStack, index, toPlayerInventory, targetSlot);
        }
        private void WindowControllerOnClosed()
        {
            OnWindowStateChanged(false);
        }

        /// <summary>
        /// WindowIsShowing here still holds the previous state, because base.OnWindowStateChanged
        /// updates it afterwards. Example: opening from nothing (false, state true) skips the
        /// block; closing while a window is up (true, state false) hides all seven sub-windows and
        /// raises ToolboxWindowClosed before WindowStateChanged(false). With state true while
        /// already showing, the sub-windows are also hidden.
        /// </summary>
        protected override void OnWindowStateChanged(bool state)
        {
            SLogger.LogToReport(SLogger.LogComponents.GUI, string.Format("OnWindowStateChanged: {0}", state));

            if (WindowIsShowing)
            {
                _craftWindowController.Hide();
                _armorWindowController.Hide();

                _furnaceWindowController.Hide();
                _chestWindowController.Hide();
                _brewingWindowController.Hide();
                _statusEffectsWindowController.Hide();
                _privateChestWindowController.Hide();

                OnToolboxWindowClosed();
            }

            base.OnWindowStateChanged(state);
        }

        private void OnInventoryToolButtonLongPress(IToolButton toolButton)
        {
            // The handler is copied into a local before the null check, so an unsubscribe between
            // check and call cannot leave a null delegate.
            var handler = InventoryToolButtonLongPressed;
            if (handler != null)
                handler(toolButton);
        }

        private void OnToolboxWindowClosed()
        {
            if (ToolboxWindowClosed != null)
                ToolboxWindowClosed();
        }
    }
}
