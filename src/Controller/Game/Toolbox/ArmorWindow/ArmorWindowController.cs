/*
 * Keeps the armour window in step with the player's inventory. Initialize subscribes to the
 * inventory's slot changes and gives the view the inventory size and the skin texture. ShowView,
 * the view's InterfaceInitialized and any slot change while the window is shown all rebuild the
 * view from three things: the held item, the armour inventory and the wearable stacks of the main
 * inventory. Clicks on the view's tool buttons and icons go unchanged to ArmorChanged subscribers.
 * Release unhooks the view and inventory handlers and drops those subscribers.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Entity;
using Planet.Controller.Game.Toolbox.CraftWindow;
using Planet.Controller.Shared.AdsTools;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Service.Options;
using Planet.Service.Skin;
using Planet.View;
using Planet.View.Game.Toolbox.ArmorWindow;
using Planet.View.Shared.ToolButton;
using Uniject.Interface;

namespace Planet.Controller.Game.Toolbox.ArmorWindow
{
    /// <summary>
    /// Armour window: the player in their skin wearing their armour, the four armour slots and
    /// the armour in the inventory. Tapping an armour item puts it on; tapping a worn piece takes
    /// it off; either is reported through ArmorChanged.
    /// </summary>
    public class ArmorWindowController : ToolboxWindowController, IArmorWindowController
    {
        /// <summary>
        /// Head items worn in the helmet slot that are not armour.
        /// </summary>
        private const short PumpkinItemId = 86;
        private const short SkullItemId = 397;

        private readonly IArmorWindowView _view;
        private readonly IPlayerController _playerController;
        private readonly ISkinService _skinService;
        private readonly IOptionsService _optionsService;
        /// <summary>
        /// Null until Initialize runs; kept so that the slot-change handler can later be removed
        /// from the same inventory it was added to.
        /// </summary>
        private IInventoryPlayer _inventory;

        public ArmorWindowController(IArmorWindowView view, IViewStack viewStack, IAdsToolsController adsToolsController,
            IPlayerController playerController, ISkinService skinService, IOptionsService optionsService)
            : base(view, viewStack, adsToolsController)
        {
            _view = view;
            _playerController = playerController;
            _skinService = skinService;
            _optionsService = optionsService;
            // Tool-button clicks and icon clicks go through the same handler, so ArmorChanged
            // subscribers cannot tell which kind it was.
            _view.ToolButtonClicked += OnArmorChanged;
            _view.IconClicked += OnArmorChanged;
            _view.InterfaceInitialized += Refresh;
        }

        public event Action<IToolButton> ArmorChanged;

        public override void Initialize()
        {
            // Initialize may run more than once, so the handler is first removed from the previous
            // inventory; otherwise it would stay attached there or be attached twice, and each
            // slot change would refresh the view more than once.
            if (_inventory != null)
            {
                _inventory.InventorySlotChanged -= InventoryOnInventorySlotChanged;
            }
            _inventory = _playerController.InventoryController.Inventory;
            _inventory.InventorySlotChanged += InventoryOnInventorySlotChanged;
            // The view receives its slot count and the skin texture before the base initialization
            // runs.
            _view.Initialize(_inventory.MaxInventorySize, _skinService.GetSkinTextureBySkinId(_optionsService.Options.Skin));
            base.Initialize();
        }

        public override void ShowView(bool nonStackable)
        {
            base.ShowView(nonStackable);
            // The skin in the options may have changed since Initialize, so the texture is looked
            // up again on each showing.
            _view.UpdatePlayerSkin(_skinService.GetSkinTextureBySkinId(_optionsService.Options.Skin));
            Refresh();
        }

        public void UpdateWeapon()
        {
            _view.SetItemGameObject(_playerController.CurrentItem);
        }

        public void EnablePlayerRenderer(bool state)
        {
            _view.EnablePlayerRenderer(state);
        }

        public override IList<IReleasable> Release()
        {
            _view.ToolButtonClicked -= OnArmorChanged;
            _view.IconClicked -= OnArmorChanged;
            _view.InterfaceInitialized -= Refresh;
            if (_inventory != null)
            {
                _inventory.InventorySlotChanged -= InventoryOnInventorySlotChanged;
            }
            ArmorChanged = null;
            return base.Release();
        }

        /// <summary>
        /// Shows what is worn, what is in hand and the armour of the inventory.
        /// </summary>
        private void Refresh()
        {
            // InterfaceInitialized can call Refresh before Initialize has set the inventory; in
            // that case nothing is shown.
            if (_inventory == null)
            {
                return;
            }
            // Each stack keeps its index in the main inventory, so a button can be traced back to
            // its slot. For example, a main inventory of [sword, empty, helmet, pumpkin] gives the
            // slots (2, helmet) and (3, pumpkin).
            var armorSlots = new List<InventorySlot>();
            ItemStack[] mainInventory = _inventory.MainInventory;
            for (int i = 0; i < mainInventory.Length; i++)
            {
                if (IsWearable(mainInventory[i]))
                {
                    armorSlots.Add(new InventorySlot(i, mainInventory[i]));
                }
            }
            _view.Refresh(_playerController.CurrentItem, _inventory.ArmorInventory, armorSlots.ToArray());
        }

        private static bool IsWearable(ItemStack itemStack)
        {
            // Null stacks and stacks with no item never count. Any ItemArmor counts, and so do the
            // two head item ids.
            return itemStack != null && itemStack.Item != null &&
                   (itemStack.Item is ItemArmor || itemStack.Item.Id == PumpkinItemId || itemStack.Item.Id == SkullItemId);
        }

        private void InventoryOnInventorySlotChanged(int slot, ItemStack itemStack)
        {
            // Slot changes made while the window is hidden are ignored, because ShowView refreshes
            // the view anyway on the next opening.
            if (IsShown)
            {
                Refresh();
            }
        }

        private void OnArmorChanged(IToolButton toolButton)
        {
            if (ArmorChanged != null)
            {
                ArmorChanged(toolButton);
            }
        }
    }
}
