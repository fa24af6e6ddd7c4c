/*
 * Furnace tile-entity window: it is refreshed from fuel and source slots, shows a result preview
 * with a description, and reports slot updates together with a button type.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using Planet.View.Game.Toolbox.ChestWindow;
using Planet.Enums.View;

namespace Planet.View.Game.Toolbox.FurnaceWindow
{
	public interface IFurnaceWindowView : ITileEntityWindowView
	{
        event Action<ItemStack, FurnaceButtonType> NotifySlotUpdated;
		void Refresh(List<InventorySlot> fuelContents, List<InventorySlot> sourceContents);

		void SetPreviewResult(ItemStack result, string description, bool preview);
	}
}
