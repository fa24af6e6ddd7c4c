/*
 * Store screen with separate transforms for regular and reward items. Update takes coins, a
 * nullable remove-ads label flag and a position-reset flag, and SetStoreMode takes a StoreType.
 */
using System;
using Planet.Enums.View.Store;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Store
{
    public interface IStoreView : IInteractableView
    {
        event Action StoreTypeChanged;

        ITransform StoreItemsTransform { get; }
        ITransform RewardStoreItemsTransform { get; }

        void AnimateLabel(bool enlarge);
        void SetMoreCoinsButtonState(bool isEnabled);
        void SetStoreMode(StoreType storeType);
        void Update(long coins, bool? showRemoveAdsWithAnyPurchaseLabel, bool resetPosition);
    }
}
