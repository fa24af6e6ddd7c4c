/*
 * Rented chunks list window over its view model. It raises item, change-title, renew, remove-rent
 * and rent-chunk-button events, and exposes whether chunks are shared with friends. Remove-rent
 * carries a list of chunks and a flag.
 */
using System;
using System.Collections.Generic;
using Planet.Model.RentChunk;
using Planet.Model.View.Game.Windows.ListWindows.RentedChunksListWindow;
using Planet.View.Game.Windows.ListWindows;
using Uniject;

namespace Planet.View.Game.Windows.RentedChunksListWindow
{
	public interface IRentedChunksListWindowView : IListWindowView<IRentedChunksListWindowViewModel>
	{
		event Action<IRentedChunk, bool> ChangeTitleClicked;

		event Action<IRentedChunk> ItemClicked;

		event Action<List<IRentedChunk>, bool> RemoveRentClicked;

		event Action<IRentedChunk> RenewRentClicked;

		event Action RentChunkButtonClicked;

		bool IsSharingChunksWithFriends { get; }
	}
}
