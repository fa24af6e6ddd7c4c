/*
 * Pooled reward store entry bound to an IRewardStoreItem under a parent. It exposes its Height and
 * passes the item through Clicked.
 */
using System;
using Planet.Model.Store;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Store.RewardItem
{
    public interface IRewardStoreItemView : IRuntimeInstantiatedItem, IPoolable, IReleasable
    {
        event Action<IRewardStoreItem> Clicked;

        IRewardStoreItem StoreItem { get; }
        int Height { get; }

        void Initialize(ITransform parent, IRewardStoreItem model);
    }
}
