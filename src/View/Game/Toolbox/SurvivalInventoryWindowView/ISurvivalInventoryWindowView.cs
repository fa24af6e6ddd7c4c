/*
 * Survival inventory window that combines the inventory and palette toolbox contracts. It reports
 * typed button clicks and exposes the craft button. It updates or selects single slots and toggles
 * the armor and status-effects buttons.
 */
using System;
using Planet.Enums.View;
using Planet.Game.Toolbox.InventoryWindowView;
using Planet.Model.Map.Item;
using UnityEngine;

namespace Planet.View.Game.Toolbox.SurvivalInventoryWindowView
{
	public interface ISurvivalInventoryWindowView : IInventoryWindowView, IPaletteToolboxWindowViewBase
	{
		event Action<SurvivalInventoryWindowButtonType> ButtonClicked;

		Transform CraftButton { get; }

		void EnableArmorButton(bool value);
		void UpdateInventorySlot(ItemStack itemStack, int slot);
		void SelectSlot(int slot);
		void EnableStatusEffectsButton(bool value);
	}
}
