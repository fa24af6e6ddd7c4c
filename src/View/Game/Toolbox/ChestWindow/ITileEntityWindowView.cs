/*
 * Base tile-entity window contract: initialized with a maximum inventory size and bound to a tile
 * entity, it reports slot clicks and updates.
 */
using System;
using Planet.Model.Entity.TileEntity;

namespace Planet.View.Game.Toolbox.ChestWindow
{
	public interface ITileEntityWindowView : IPaletteToolboxWindowViewBase
	{
		event Action<ITileEntity, int, int, bool, int> TileEntitySlotClicked;
		event Action Updated;
		void Initialize(int maxInventorySize);
		void SetTileEntity(ITileEntity tileEntity);
	}
}
