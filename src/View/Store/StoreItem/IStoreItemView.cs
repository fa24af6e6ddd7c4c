using System;
using Planet.Model.Store;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Store.StoreItem
{
	/// <summary>
	/// Pooled store cell; Clicked passes the item model.
	/// </summary>
	public interface IStoreItemView : IRuntimeInstantiatedItem, IPoolable, IReleasable
	{
		event Action<IStoreItem> Clicked;

		IStoreItem StoreItem { get; }

		void Initialize(ITransform parent, IStoreItem model, int purchasedAmount = -1, int count = -1);
	}
}
