/*
 * Extends Unity IAP's IStoreListener, so a single object receives the purchasing callbacks and
 * also publishes results as events. It handles coin exchanges, real-money purchases, fake
 * purchases and rewards, and signals Ready when it is set up.
 */
using Planet.Model.Store;
using Planet.Service.Rewards;
using protocol;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace Planet.Service.Store
{
    public interface IStoreService : IStoreListener
    {
        /// <summary>
        /// Carries the item, a protocol ActionError and an int.
        /// </summary>
        event Action<IExchangeStoreItem, ActionError, int> ExchangeFailed;

        event Action<IExchangeStoreItem> ExchangeSuccess;

        event Action<IPurchaseStoreItem> PurchaseCanceled;

        event Action<IPurchaseStoreItem> PurchaseSuccess;
        
        event Action Ready;

        event Action<RewardService.FailReason> RewardFailed;

        event Action<long> RewardSuccess;

        /// <summary>
        /// Kept separate from StorePurchaseFailed; this one also carries an ActionError and a bool.
        /// </summary>
        event Action<IPurchaseStoreItem, ActionError, bool> ServerPurchaseFailed;

        event Action<IPurchaseStoreItem> StorePurchaseFailed;

        bool CoinsStoreReady { get; }

        IExchangeStoreItem DefaultSkinPack { get; }

        List<IExchangeStoreItem> Exchanges { get; }

        List<IFakePurchaseStoreItem> FakePurchases { get; }

        bool LastPurchaseSucceeded { get; }

        List<IPurchaseStoreItem> Purchases { get; }

        bool RemoveAdsWithAnyPurchase { get; }

        List<IRewardStoreItem> Rewards { get; }

        /// <summary>
        /// amount defaults to 1. Exchanges are addressed by long id, while Purchase takes a string
        /// id.
        /// </summary>
        void Exchange(long exchangeId, int amount = 1);

        void InitializeExchanges();

        void InitiateProcessDeferredPurchases();

        void Purchase(string id);

        void Reward(IRewardStoreItem type);
    }
}
