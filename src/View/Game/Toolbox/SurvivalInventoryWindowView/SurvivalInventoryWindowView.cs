/*
 * Extends the inventory window with changeable slots and three buttons. Each button raises
 * ButtonClicked with its own type. Callers push slot contents through UpdateInventorySlot and move
 * the in-hand marker with SelectSlot. The marker is kept as the one palette button stored in
 * _selectedButton. The armour and status effects buttons can be turned on or off separately.
 */
using System;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Game.Toolbox.InventoryWindowView;
using Planet.Model.Map.Item;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Factory;
using Planet.View.Game.HotbarView;
using Planet.View.Shared.ToolButton;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Toolbox.SurvivalInventoryWindowView
{
    /// <summary>
    /// Survival inventory: slots the player can change, the slot in hand marked, and buttons to
    /// the craft, armour and status effects windows.
    /// </summary>
    internal class SurvivalInventoryWindowView : InventoryWindowView, ISurvivalInventoryWindowView
    {
        [Specify("BackgroundInner/Buttons/CraftButton")]
        private UIButtonAdv _craftButton;

        [Specify("BackgroundInner/Buttons/ArmorButton")]
        private UIButtonAdv _armorButton;

        [Specify("BackgroundInner/Buttons/StatusEffectsButton")]
        private UIButtonAdv _statusEffectsButton;

        private IToolButton _selectedButton;

        public SurvivalInventoryWindowView(
            [Resource("Prefabs/View/Game/Toolbox/SurvivalInventoryWindow", ScenePath = "UI Root/Game/Toolbox")] TestableGameObject obj,
            IUIRootInheritor uiRoot, IHotbarView hotbarView, IToolButtonFactory toolButtonFactory, ILocalizationService localizationService)
            : base(obj, uiRoot, hotbarView, toolButtonFactory, localizationService)
        {
            // This is assigned only after the base constructor has finished, so nothing in the
            // base's own construction can see it.
            ChangeableInventorySlots = true;
            // Each lambda fixes one button type, so the single OnButtonClicked handler serves all
            // three buttons.
            _craftButton.Clicked += () => OnButtonClicked(SurvivalInventoryWindowButtonType.Craft);
            _armorButton.Clicked += () => OnButtonClicked(SurvivalInventoryWindowButtonType.Armor);
            _statusEffectsButton.Clicked += () => OnButtonClicked(SurvivalInventoryWindowButtonType.StatusEffect);
        }

        public event Action<SurvivalInventoryWindowButtonType> ButtonClicked;

        public Transform CraftButton
        {
            get { return _craftButton.transform; }
        }

        public void EnableArmorButton(bool value)
        {
            _armorButton.Enabled = value;
        }

        public void EnableStatusEffectsButton(bool value)
        {
            _statusEffectsButton.Enabled = value;
        }

        public void UpdateInventorySlot(ItemStack itemStack, int slot)
        {
            Palette.UpdateSlot(itemStack, slot);
        }

        /// <summary>
        /// Marks the slot in hand; the one marked before is unmarked.
        /// </summary>
        public void SelectSlot(int slot)
        {
            // The old button is unmarked first, so at most one button is ever marked. For example,
            // SelectSlot(2) followed by SelectSlot(5) unmarks button 2 and marks button 5.
            if (_selectedButton != null)
            {
                _selectedButton.Selected = false;
            }
            // If no button exists for the slot, _selectedButton becomes null. Then nothing is
            // marked, and the next call has nothing to unmark.
            _selectedButton = Palette.GetButtonBySlotIndex(slot);
            if (_selectedButton != null)
            {
                _selectedButton.Selected = true;
            }
        }

        protected override void UpdateLocalization()
        {
            // The base runs first so it sets its own texts; the three button captions are added
            // after it.
            base.UpdateLocalization();
            _craftButton.Text = LangResources.Survival.Craft;
            _armorButton.Text = LangResources.Survival.Armor;
            _statusEffectsButton.Text = LangResources.Survival.StatusEffect;
        }

        private void OnButtonClicked(SurvivalInventoryWindowButtonType buttonType)
        {
            // The null check means clicks with no listener are dropped.
            if (ButtonClicked != null)
            {
                ButtonClicked(buttonType);
            }
        }
    }
}
