/*
 * Rented chunk list item: it takes a write-only remaining rent time and bonus flag, and reports
 * renew, change-title and remove clicks for its chunk.
 */
using System;
using Planet.Model.RentChunk;
using Planet.Tools.Pool;
using Planet.View.Game.Shared.ListItem;

namespace Planet.View.Game.Windows.ListWindows.RentedChunksListWindow.ChunkListItem
{
	public interface IChunkListItem : IListItem
	{
		event Action<IRentedChunk> RenewRentClicked;
        event Action<IRentedChunk, bool> ChangeTitleClicked;
		TimeSpan RentTimeLeft { set; }

        bool IsBonusChunkListItem { set; }

        event Action<IRentedChunk, bool> RemoveButtonClicked;
	}
}
