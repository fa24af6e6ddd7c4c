/*
 * Items list of chunk items over the rented chunks view model. It adds change-title, renew-rent
 * and remove-rent events; remove-rent carries a list of chunks and a flag.
 */
using System;
using System.Collections.Generic;
using Planet.Model.RentChunk;
using Planet.Model.View.Game.Windows.ListWindows.RentedChunksListWindow;
using Planet.View.Game.Shared.ListItem;
using Planet.View.Game.Windows.ListWindows.RentedChunksListWindow.ChunkListItem;

namespace Planet.View.Game.Windows.ListWindows.ItemsList
{
	internal interface IChunksListItemsList : IItemsList<IChunkListItem, IRentedChunksListWindowViewModel>
	{
		event Action<IRentedChunk, bool> ChangeTitleClicked;
		event Action<List<IRentedChunk>, bool> RemoveRentClicked;
		event Action<IRentedChunk> RenewRentClicked;
	}
}
