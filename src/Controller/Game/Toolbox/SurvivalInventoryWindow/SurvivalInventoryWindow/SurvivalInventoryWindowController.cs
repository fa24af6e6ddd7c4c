/*
 * Inventory window for survival mode. It builds one view slot per main-inventory entry each time
 * the window is shown and keeps single slots current through the inventory's slot-changed event.
 * The view's extra buttons are re-raised as ButtonClicked, and the armor and status-effects
 * buttons can be enabled from outside.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Game.Toolbox.InventoryWindow;
using Planet.Controller.Shared.AdsTools;
using Planet.Enums.View;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using Planet.View;
using Planet.View.Game.Toolbox.SurvivalInventoryWindowView;
using Uniject.Interface;

namespace Planet.Controller.Game.Toolbox.SurvivalInventoryWindow.SurvivalInventoryWindow
{
    public class SurvivalInventoryWindowController : InventoryWindowController, ISurvivalInventoryWindowController
    {
        private readonly IInventorySurvival _inventory;
        private readonly ISurvivalInventoryWindowView _view;

        public SurvivalInventoryWindowController(IViewStack viewStack, ISurvivalInventoryWindowView view, IInventorySurvival inventory, IAdsToolsController adsToolsController)
            : base(viewStack, view, adsToolsController)
        {
            view.ButtonClicked += ViewOnButtonClicked;
            _view = view;
            _inventory = inventory;
            // The inventory outlives the window, so this subscription has to be removed in
            // Release.
            _inventory.InventorySlotChanged += InventoryOnInventorySlotChanged;
        }

        /// <summary>
        /// Pushes only the changed slot to the view, without rebuilding the palette.
        /// </summary>
        private void InventoryOnInventorySlotChanged(int slot, ItemStack itemStack)
        {
            _view.UpdateInventorySlot(itemStack, slot);
        }
        public event Action<SurvivalInventoryWindowButtonType> ButtonClicked;

        /// <summary>
        /// Unlike the creative window, empty entries are kept, so slot i always matches inventory
        /// index i.
        /// </summary>
        private void InitializePalette()
        {
            var slots = new InventorySlot[_inventory.MainInventory.Length];
            for (var i = 0; i < slots.Length; i++)
            {
                slots[i] = new InventorySlot(i, _inventory.MainInventory[i]);
            }
            _view.Initialize(slots);
        }
        /// <summary>
        /// The palette is rebuilt after the base show on every opening, so the view reflects the
        /// current inventory.
        /// </summary>
        public override void ShowView(bool nonStackable)
        {
            base.ShowView(nonStackable);
            InitializePalette();
        }

        private void ViewOnButtonClicked(SurvivalInventoryWindowButtonType buttonType)
        {
            OnButtonClicked(buttonType);
        }
        protected virtual void OnButtonClicked(SurvivalInventoryWindowButtonType buttonType)
        {
            var handler = ButtonClicked;
            if (handler != null) handler(buttonType);
        }

        public void EnableArmorButton(bool value)
        {
            _view.EnableArmorButton(value);
        }
        public void EnablStatusEffectsButton(bool value)
        {
            _view.EnableStatusEffectsButton(value);
        }

        /// <summary>
        /// Unsubscribes from the inventory before the base release. Otherwise the inventory would
        /// keep calling into a released view.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            _inventory.InventorySlotChanged -= InventoryOnInventorySlotChanged;
            return base.Release();
        }
        public void SelectSlot(int slot)
        {
            _view.SelectSlot(slot);
        }
    }
}
