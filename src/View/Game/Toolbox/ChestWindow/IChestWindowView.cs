/*
 * Tile-entity window for a chest, refreshed from a single list of inventory slots.
 */
using System.Collections.Generic;
using Planet.Model.Inventory;

namespace Planet.View.Game.Toolbox.ChestWindow
{
	public interface IChestWindowView : ITileEntityWindowView
	{
		void Refresh(List<InventorySlot> inventorySlots);
	}
}
