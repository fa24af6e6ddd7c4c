using System;
using System.Collections.Generic;
using Planet.Model.RentChunk;
using Planet.Model.View.Game.Windows.ListWindows.RentedChunksListWindow;
using Planet.View.Factory;
using Planet.View.Game.Windows.ListWindows.RentedChunksListWindow.ChunkListItem;
using Uniject;

namespace Planet.View.Game.Windows.ListWindows.ItemsList
{
	/// <summary>
	/// List of rented chunks. The renew, rename and remove buttons of each row are passed up; a
	/// removal goes up as a list of one chunk, the form the window uses for several at once.
	/// </summary>
	internal class ChunksListItemsList : ItemsList<IChunkListItem, IRentedChunksListWindowViewModel>, IChunksListItemsList
	{
		public ChunksListItemsList(TestableGameObject obj, IChunkListItemFactory listItemFactory)
			: base(obj, listItemFactory)
		{
		}

		public event Action<IRentedChunk, bool> ChangeTitleClicked;

		public event Action<List<IRentedChunk>, bool> RemoveRentClicked;

		public event Action<IRentedChunk> RenewRentClicked;

		public override IList<Uniject.Interface.IReleasable> Release()
		{
			ChangeTitleClicked = null;
			RemoveRentClicked = null;
			RenewRentClicked = null;
			return base.Release();
		}

		/// <summary>
		/// Rows come back from the pool, so the handlers are taken off before they are put on.
		/// </summary>
		protected override void SubscribeListItem(IChunkListItem listItem)
		{
			base.SubscribeListItem(listItem);
			listItem.ChangeTitleClicked -= ListItemOnChangeTitleClicked;
			listItem.ChangeTitleClicked += ListItemOnChangeTitleClicked;
			listItem.RemoveButtonClicked -= ListItemOnRemoveButtonClicked;
			listItem.RemoveButtonClicked += ListItemOnRemoveButtonClicked;
			listItem.RenewRentClicked -= ListItemOnRenewRentClicked;
			listItem.RenewRentClicked += ListItemOnRenewRentClicked;
		}

		private void ListItemOnChangeTitleClicked(IRentedChunk rentedChunk, bool value)
		{
			var handler = ChangeTitleClicked;
			if (handler != null) handler(rentedChunk, value);
		}

		private void ListItemOnRemoveButtonClicked(IRentedChunk rentedChunk, bool value)
		{
			var handler = RemoveRentClicked;
			if (handler != null) handler(new List<IRentedChunk> { rentedChunk }, value);
		}

		private void ListItemOnRenewRentClicked(IRentedChunk rentedChunk)
		{
			var handler = RenewRentClicked;
			if (handler != null) handler(rentedChunk);
		}
	}
}
