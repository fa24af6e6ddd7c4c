/*
 * Generic releasable items list: it is initialized with a view model and resets position unless
 * resetPosition is false. It reports item clicks and when all items have loaded, and offers
 * PutAll, Refresh, model reset and position reset.
 */
using System;
using Planet.Model.View.Game.Windows.ListWindows;
using Planet.View.Game.Shared.ListItem;
using Uniject;

namespace Planet.View.Game.Windows.ListWindows.ItemsList
{
	public interface IItemsList<TItem, TModel> : ITestableComponent, Uniject.Interface.IReleasable
		where TItem : IListItem
		where TModel : IListWindowViewModel
	{
		event Action AllItemsLoaded;
		event Action<TItem> Clicked;
		TModel Model { get; }
		void Initialize(TModel viewModel, bool resetPosition = true);
		void PutAll();
		void Refresh();
		void ResetModel();
		void ResetPosition();
	}
}
