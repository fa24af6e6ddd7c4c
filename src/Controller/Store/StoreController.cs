/*
 * Runs the store screen, which shows one of three listings at a time: exchanges bought with coins,
 * coin packs bought for real money, and free-coin rewards. The Show overloads pick a listing, and
 * SetStoreItems or SetExchangeStoreItems fill the view through pooled factories. Item clicks go to
 * Exchange or Purchase, which open buy windows or call the store service and show the spinner. The
 * service's success, failure and cancel events then close the spinner, show messages and rebuild
 * the listing. All steps share the current store type and the pending exchange and purchase items,
 * and Close or Release resets them through Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Spinner;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Controller.Store.SkinList;
using Planet.Enums;
using Planet.Enums.Store;
using Planet.Enums.View;
using Planet.Enums.View.Store;
using Planet.Model.Store;
using Planet.Model.Options;
using Planet.Service.Configuration;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.Rewards;
using Planet.Service.Skin;
using Planet.Service.Store;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.View;
using Planet.View.Factory;
using Planet.View.Store;
using Planet.View.Store.StoreItem;
using Uniject.Interface;
using Planet.Controller.Audio;
using Planet.View.Store.RewardItem;
using Planet.Scripts.Enums.View;

namespace Planet.Controller.Store
{
    using BuyStoreItemWindow;
    using BuyStoreItemWindow.BuyQuantitativeStoreItemWindow;

    /// <summary>
    /// Holds the store's navigation state between asynchronous service events. The fields below
    /// decide where Escape and a finished purchase lead, so any change to one path must keep the
    /// others' flags consistent.
    /// </summary>
    internal class StoreController : InteractableViewController, IStoreController
    {
        private readonly IAccount                      _account;
        private readonly IAudioController              _audioController;
        private readonly IBuyQuantitativeStoreItemWindowController
                                                       _buyQuantitativeStoreItemWindowController;
        private readonly IBuyStoreItemWindowController _buyStoreItemWindowController;
        private readonly IConnectionManager            _connectionManager;
        private readonly IPoolableFactory<IRewardStoreItemView>
                                                       _rewardStoreItemFactory;
        private readonly IConfigurationService         _configurationService;
        private readonly ISkinListController           _skinListController;
        private readonly ISkinService                  _skinService;
        private readonly ISpinnerController            _spinnerController;
        private readonly IStoreDictionaryPoolableFactory
                                                       _storeItemFactory;
        private readonly IStoreService                 _storeService;
        private readonly IStoreView                    _view;
        private readonly IWindowsService               _windowsService;

        /// <summary>
        /// This is the value handed to Closed subscribers. ShowView and the Remove Ads early exit
        /// set it to Close, and GoToRentChunk sets it to ShowRentChunk.
        /// </summary>
        private StoreControllerActionType _action = StoreControllerActionType.Close;
        /// <summary>
        /// Set by Purchase(long) when a coin purchase is started to cover a shortfall. A successful
        /// purchase or Escape then returns to the pending exchange. It is cleared on failure,
        /// cancel, Reset and by the skin list closing without a purchase.
        /// </summary>
        private bool                      _backToExchange;
        /// <summary>
        /// Backing delegate for the Closed event; the custom add accessor keeps at most one
        /// subscriber in it.
        /// </summary>
        private Action<StoreControllerActionType> _closed;

        /// <summary>
        /// Records whether the coin listing was opened from the skin list, so Escape from the
        /// Purchase listing reopens the skin list instead of going straight to exchanges.
        /// </summary>
        private bool                  _coinsStoreWasShownFromSkinList;
        /// <summary>
        /// The exchange the user is acting on. The buy window callback, the insufficient funds path
        /// and the Escape-back path read it, and most outcomes clear it.
        /// </summary>
        private IExchangeStoreItem    _currentExchangeStoreItem;
        /// <summary>
        /// The purchase started by this controller. Purchase success and server failure events are
        /// compared to it by reference, so events for other purchases are ignored.
        /// </summary>
        private IPurchaseStoreItem    _currentPurchaseStoreItem;
        /// <summary>
        /// None until a listing is built. SetStoreItems and SetExchangeStoreItems compare against
        /// it to decide whether to clear the item pool and reset the scroll position.
        /// </summary>
        private StoreType             _currentStoreType = StoreType.None;
        /// <summary>
        /// int.MinValue is a sentinel meaning "no balance seen yet", so the first UpdateView after
        /// Reset records the balance without animating or playing the coin sound.
        /// </summary>
        private long                  _previousCoinsValue = int.MinValue;
        /// <summary>
        /// When true, a successful exchange or an Escape from the Purchase listing leaves the store
        /// entirely instead of returning to the exchange listing.
        /// </summary>
        private bool _quitFromStore;
        /// <summary>
        /// The exchange the skin list was showing when it asked for the coin store. ShowSkinList
        /// reopens the list on it once and then clears it.
        /// </summary>
        private IExchangeStoreItem _skinListExchangeStoreItem;
        private bool               _skinListIsShowing;
        /// <summary>
        /// Called with an inventory item type, metadata and true to get the owned count shown on
        /// Item exchanges. It stays null until a Show overload supplies it, and Reset clears it.
        /// </summary>
        private Func<short, short, bool, int> _getItemCountFunc;

        public StoreController(IStoreView view,
                               IViewStack viewStack,
                               IStoreService storeService,
                               IAccount account,
                               IStoreDictionaryPoolableFactory storeItemFactory,

                               ISpinnerController spinnerController,
                               IBuyStoreItemWindowController buyStoreItemWindowController,
                               IWindowsService windowsService,
                               ISkinListController skinListController,
                               ISkinService skinService,

                               IBuyQuantitativeStoreItemWindowController
                                   buyQuantitativeStoreItemWindowController,
                               IConnectionManager connectionManager,
                               IAudioController audioController,
                               IAdsToolsController adsToolsController,
                               IPoolableFactory<IRewardStoreItemView> rewardStoreItemFactory,
                               IConfigurationService configurationService)
            : base(viewStack, adsToolsController, view)
        {
            // Both default to hidden, so Item exchanges and the RentChunk exchange are skipped in
            // SetExchangeStoreItems unless a subclass turns them on.
            ShowItems = false;
            ShowRentChunkButton = false;

            _view = view;
            _storeService = storeService;
            _account = account;
            _storeItemFactory = storeItemFactory;

            _spinnerController = spinnerController;
            _buyStoreItemWindowController = buyStoreItemWindowController;
            _windowsService = windowsService;
            _skinListController = skinListController;
            _skinService = skinService;
            _buyQuantitativeStoreItemWindowController = buyQuantitativeStoreItemWindowController;
            _connectionManager = connectionManager;
            _audioController = audioController;
            _rewardStoreItemFactory = rewardStoreItemFactory;
            _configurationService = configurationService;

            // Every handler checks whether the view is shown before acting. Events arriving while
            // the store is closed are dropped, except for the skin exchange refresh in
            // StoreServiceOnExchangeSuccess.
            _storeService.ExchangeFailed += StoreServiceOnExchangeFailed;
            _storeService.ExchangeSuccess += StoreServiceOnExchangeSuccess;
            _storeService.PurchaseCanceled += StoreServiceOnPurchaseCanceled;
            _storeService.ServerPurchaseFailed += StoreServiceOnServerPurchaseFailed;
            _storeService.StorePurchaseFailed += StoreServiceOnStorePurchaseFailed;
            _storeService.PurchaseSuccess += StoreServiceOnPurchaseSuccess;
            _storeService.RewardSuccess += StoreServiceOnRewardSuccess;
            _storeService.RewardFailed += StoreServiceOnRewardFailed;
            _storeService.Ready += StoreServiceOnReady;
            
            // Switching tabs in the view always goes to the coin purchase listing (see
            // ViewOnStoreTypeChanged).
            _view.StoreTypeChanged += ViewOnStoreTypeChanged;
            _account.Updated += OnAccountUpdated;
        }

        /// <summary>
        /// Adding a handler discards any earlier one, so only the most recent subscriber is
        /// notified. For example, subscribing A and then B means only B receives the action on
        /// close.
        /// </summary>
        public event Action<StoreControllerActionType> Closed
        {
            add
            {
                _closed = null;
                _closed += value;
            }
            remove { _closed -= value; }
        }

        /// <summary>
        /// Banner ads are switched off while this screen is open.
        /// </summary>
        protected override bool ShowAds => false;
        protected bool ShowRentChunkButton { get; set; }

        protected bool ShowItems { get; set; }

        /// <summary>
        /// Each time the view is shown, the close action is reset and the connection manager is
        /// told not to process spinner interrupts; Reset turns that processing back on. When the
        /// skin list is open, the scroll position is kept so that returning to the store does not
        /// jump.
        /// </summary>
        public override void ShowView(bool nonStackable)
        {
            _action = StoreControllerActionType.Close;

            _connectionManager.ProcessSpinnerInterrupt(false);
            base.ShowView(nonStackable);

            bool resetPosition = !_skinListIsShowing;
            UpdateView(null, resetPosition);
        }

        /// <summary>
        /// Reset also removes the spinner subscription and returns pooled views. Both item
        /// factories are added to the base list so that the caller releases them together with the
        /// controller's other resources.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            Reset();

            _storeService.ExchangeFailed -= StoreServiceOnExchangeFailed;
            _storeService.ExchangeSuccess -= StoreServiceOnExchangeSuccess;
            _storeService.PurchaseCanceled -= StoreServiceOnPurchaseCanceled;
            _storeService.ServerPurchaseFailed -= StoreServiceOnServerPurchaseFailed;
            _storeService.StorePurchaseFailed -= StoreServiceOnStorePurchaseFailed;
            _storeService.PurchaseSuccess -= StoreServiceOnPurchaseSuccess;
            _storeService.Ready -= StoreServiceOnReady;
            
            _view.StoreTypeChanged -= ViewOnStoreTypeChanged;
            _account.Updated -= OnAccountUpdated;

            _closed = null;
            IList<IReleasable> list = base.Release();
            list.Add(_storeItemFactory);
            list.Add(_rewardStoreItemFactory);

            return list;
        }

        /// <summary>
        /// quitFromStore makes a successful exchange or an Escape leave the store. getItemCountFunc
        /// feeds the inventory counters on Item exchanges.
        /// </summary>
        public void Show(StoreType storeType = StoreType.Exchange,
                         Func<short, short, bool, int> getItemCountFunc = null,
                         bool quitFromStore = false)
        {
            _quitFromStore = quitFromStore;
            _getItemCountFunc = getItemCountFunc;
            // Forcing None makes the listing call below see a type change, so the pool is cleared
            // and the scroll position reset even if the same listing was shown last time.
            _currentStoreType = StoreType.None;
            ShowView();
            // Subscribed on every Show and removed in Reset, so Close must run between two Show
            // calls to avoid a second subscription.
            _spinnerController.Interrupted += SpinnerControllerOnInterrupted;
            switch (storeType)
            {
                case StoreType.Exchange:
                    SetStoreItems(StoreType.Exchange);
                    break;
                case StoreType.Purchase:
                    SetPurchaseStoreItems();
                    break;
                // Only the Exchange and Purchase listings can be opened directly; FreeCoins is
                // reached through a fake purchase item and throws here.
                default:
                    throw new ArgumentOutOfRangeException(nameof(storeType), storeType, null);
            }
        }

        /// <summary>
        /// Opens the exchange listing and then starts the buy flow for the given item straight
        /// away.
        /// </summary>
        public void Show(IExchangeStoreItem exchange,
                         Func<short, short, bool, int> getItemCountFunc = null)
        {
            Show(StoreType.Exchange, getItemCountFunc);
            Exchange(exchange);
        }

        /// <summary>
        /// Picks the first exchange of the requested type. For RemoveAds, a missing or already
        /// owned exchange closes the store with the Close action without showing it. For any other
        /// type, a missing exchange reaches Exchange(null), which only logs.
        /// </summary>
        public void Show(ClientExchangeType exchangeType,
                         Func<short, short, bool, int> getItemCountFunc = null,
                         bool quitFromStore = false)
        {
            IExchangeStoreItem actualExchange =
                _storeService.Exchanges.FirstOrDefault(i => i.Type == exchangeType);
            if (exchangeType == ClientExchangeType.RemoveAds)
            {
                if (actualExchange == null || actualExchange.Purchased)
                {
                    this.AdsToolsController.HideBanner();
                    SLogger.LogError(SLogger.LogComponents.Store,
                                     "'Remove Ads' is already purchased or isn't available in exchanges collection! This shouldn't happen ©");
                    _action = StoreControllerActionType.Close;
                    this.OnClosed();
                    return;
                }
            }
            
            Show(StoreType.Exchange, getItemCountFunc, quitFromStore);
            Exchange(actualExchange);
        }

        /// <summary>
        /// Opens the coin listing and buys the smallest pack that covers cost minus the current
        /// balance. Show resets _quitFromStore to false, so it is set afterwards. On success,
        /// _backToExchange triggers Escape, and that branch then leaves the store.
        /// </summary>
        public void Show(long cost)
        {
            Show(StoreType.Purchase);
            Purchase(cost);
            
            _quitFromStore = true;
        }

        /// <summary>
        /// Updates the more-coins button on every readiness change, but rebuilds the listing only
        /// while the coin listing is on screen.
        /// </summary>
        private void StoreServiceOnReady()
        {
            _view.SetMoreCoinsButtonState(_storeService.CoinsStoreReady);
            if (!this.View.IsShown || _currentStoreType != StoreType.Purchase)
            {
                return;
            }

            SetPurchaseStoreItems();
        }

        /// <summary>
        /// Public refresh, used only for the exchange listing. The type is already Exchange, so
        /// SetExchangeStoreItems keeps the pool and the scroll position.
        /// </summary>
        public void Update()
        {
            if (!IsShown)
            {
                return;
            }

            if (_currentStoreType == StoreType.Exchange)
            {
                SetExchangeStoreItems();
            }
        }

        /// <summary>
        /// The base close runs first and Reset second, so pooled views are returned and the spinner
        /// interrupt subscription is removed after the window closes.
        /// </summary>
        public override void Close(bool forcibly = false)
        {
            base.Close(forcibly);
            Reset();
        }

        /// <summary>
        /// Rebuilds whichever listing is current so counts and prices match the new account state.
        /// If the exchange being bought became owned, its buy window is closed and the item
        /// dropped.
        /// </summary>
        private void OnAccountUpdated()
        {
            if (!_view.IsShown)
                return;
                
            SetStoreItems(_currentStoreType);
            if (_currentExchangeStoreItem != null &&
                _currentExchangeStoreItem.Purchased)
            {
                _buyStoreItemWindowController.Close();
                _currentExchangeStoreItem = null;
            }
        }

        /// <summary>
        /// amount defaults to 1 because the simple buy window reports only the button. The check
        /// covers the whole quantity: cost 50 with amount 3 needs 150 coins, so a balance of 120
        /// opens the insufficient funds dialog instead of calling the service.
        /// </summary>
        private void BuyStoreItemWindowControllerOnClosed(WindowButtonType windowButtonType,
                                                          int amount = 1)
        {
            _connectionManager.UserActivity();
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    if (_account.Coins >= _currentExchangeStoreItem.Cost * amount)
                    {
                        _spinnerController.Show(WaitingType.None);
                        _storeService.Exchange(_currentExchangeStoreItem.Id, amount);
                    }
                    else
                    {
                        ShowInsufficientFundsDialog(_currentExchangeStoreItem);
                    }

                    break;
                case WindowButtonType.Negative:
                    break;
                case WindowButtonType.Neutral:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(windowButtonType));
            }

            // Cleared on every button. The insufficient funds dialog keeps its own reference and
            // restores the item if the user goes on to buy coins.
            _currentExchangeStoreItem = null;
        }

        /// <summary>
        /// The spinner stays up until RewardSuccess or RewardFailed closes it, and those only act
        /// while the FreeCoins listing is current.
        /// </summary>
        private void RewardItemViewOnClicked(IRewardStoreItem rewardStoreItem)
        {
            _spinnerController.Show(WaitingType.None);
            _storeService.Reward(rewardStoreItem);
        }

        /// <summary>
        /// ShowSkinList subscribes this handler each time, so it removes itself here. When the skin
        /// list asks for coins, its item is kept so the list can be reopened on it. A positive cost
        /// starts a pack purchase for the shortfall, which also sets _backToExchange.
        /// </summary>
        private void SkinListControllerOnClosed(bool showPurchaseStore,
                                                IExchangeStoreItem exchangeStoreItem)
        {
            _connectionManager.UserActivity();
            _skinListIsShowing = false;
            _skinListController.Closed -= SkinListControllerOnClosed;
            if (showPurchaseStore)
            {
                _skinListExchangeStoreItem = exchangeStoreItem;
                SetPurchaseStoreItems();
                if (exchangeStoreItem != null &&
                    exchangeStoreItem.Cost > 0L)
                {
                    Purchase(exchangeStoreItem.Cost);
                }
            }
            else
            {
                _currentExchangeStoreItem = null;
                _backToExchange = false;
            }

            // Read by OnEscapePressed in the Purchase listing to decide whether Escape reopens the
            // skin list.
            _coinsStoreWasShownFromSkinList = showPurchaseStore;
        }

        /// <summary>
        /// An interrupted spinner closes the whole store only when the coin store isn't ready, no
        /// exchange is pending, and the wait was of type None. Otherwise only the pending exchange
        /// is dropped.
        /// </summary>
        private void SpinnerControllerOnInterrupted(WaitingType waitingType)
        {
            if (!_storeService.CoinsStoreReady &&
                _currentExchangeStoreItem == null &&
                waitingType == WaitingType.None)
            {
                Close();
            }
            else
            {
                _currentExchangeStoreItem = null;
            }
        }

        /// <summary>
        /// Items are cast to the interface that matches their declared StoreItemType. The only fake
        /// purchase handled is FreeCoins, which switches to the rewards listing.
        /// </summary>
        private void StoreItemViewOnClicked(IStoreItem storeItem)
        {
            _connectionManager.UserActivity();
            switch (storeItem.StoreItemType)
            {
                case StoreItemType.Exchange:
                    Exchange((IExchangeStoreItem) storeItem);
                    break;
                case StoreItemType.Puchase:
                    Purchase((IPurchaseStoreItem) storeItem);
                    break;
                case StoreItemType.FakePuchase:
                    FakePurchaseType fakePurchaseType =
                        ((IFakePurchaseStoreItem) storeItem).FakePurchaseType;
                    switch (fakePurchaseType)
                    {
                        case FakePurchaseType.FreeCoins:
                            SetStoreItems(StoreType.FreeCoins);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The error picks the follow-up. A resource shortfall offers to buy coins. An inventory
        /// overflow shows the free space and then retries with that amount. Any other error shows a
        /// generic bad request message.
        /// </summary>
        private void StoreServiceOnExchangeFailed(IExchangeStoreItem exchangeStoreItem,
                                                  protocol.ActionError actionError,
                                                  int availableInventorySpace)
        {
            _connectionManager.UserActivity();
            if (!this.View.IsShown)
            {
                return;
            }

            _spinnerController.Close();
            switch (actionError)
            {
                case protocol.ActionError.NotEnoughResources:
                    ShowInsufficientFundsDialog(exchangeStoreItem);
                    break;
                
                case protocol.ActionError.InventorySpaceExceeded:
                    _windowsService.MessageWindowController
                                   .ShowNotEnoughInventorySpaceMessage(availableInventorySpace);
                    // The closure keeps the failed item and the free space, so the retry still
                    // works after _currentExchangeStoreItem is cleared below.
                    _windowsService.MessageWindowController.Closed +=
                        () => MessageWindowControllerOnClosed(exchangeStoreItem,
                                                              availableInventorySpace);
                    break;

                default:
                    _windowsService.MessageWindowController.ShowBadRequestMessage();
                    break;
            }

            _currentExchangeStoreItem = null;
        }

        /// <summary>
        /// While shown, the listing is refreshed and, when opened with quitFromStore, the store is
        /// left. While hidden, only skin and skin pack exchanges are handled, and only if the skin
        /// list is open, so the pack counters are rebuilt for when the store reappears.
        /// </summary>
        private void StoreServiceOnExchangeSuccess(IExchangeStoreItem exchangeStoreItem)
        {
            _connectionManager.UserActivity();
            if (this.View.IsShown)
            {
                _spinnerController.Close();
                _currentExchangeStoreItem = null;
                SetExchangeStoreItems();

                if (_quitFromStore)
                {
                    this.OnEscapePressed();
                }
            }
            else if (exchangeStoreItem.Type == ClientExchangeType.SkinPack ||
                     exchangeStoreItem.Type == ClientExchangeType.Skin)
            {
                if (_skinListIsShowing)
                {
                    SetExchangeStoreItems();
                }
            }
        }

        /// <summary>
        /// Cancellation clears the same state as a failure but shows no message.
        /// </summary>
        private void StoreServiceOnPurchaseCanceled(IPurchaseStoreItem purchaseStoreItem)
        {
            _connectionManager.UserActivity();
            if (!this.View.IsShown)
            {
                return;
            }

            PurchaseFailedOrCancelled();
        }

        /// <summary>
        /// A null item is treated as a match and skips the reference check. A non-null item must be
        /// the one this controller started, or the event is ignored and the spinner stays up.
        /// </summary>
        private void StoreServiceOnPurchaseSuccess(IPurchaseStoreItem purchaseStoreItem)
        {
            _connectionManager.UserActivity();
            if (!this.View.IsShown)
            {
                return;
            }

            if (purchaseStoreItem != null)
            {
                if (!ReferenceEquals(_currentPurchaseStoreItem, purchaseStoreItem))
                {
                    return;
                }

                _currentPurchaseStoreItem = null;
            }

            
            _spinnerController.Close();
            
            // When the purchase was started to cover an exchange, Escape handling returns the user
            // to the skin list or to the pending exchange.
            if (_backToExchange)
                this.OnEscapePressed();
        }

        /// <summary>
        /// Reward results are shown only while the FreeCoins listing is current, since the reward
        /// items live there.
        /// </summary>
        private void StoreServiceOnRewardFailed(RewardService.FailReason failReason)
        {
            if (!this.View.IsShown || _currentStoreType != StoreType.FreeCoins)
            {
                return;
            }

            _spinnerController.Close();
            _windowsService.MessageWindowController.ShowRewardFailedMessage(failReason);
        }

        private void StoreServiceOnRewardSuccess(long coins)
        {
            if (!this.View.IsShown || _currentStoreType != StoreType.FreeCoins)
            {
                return;
            }

            _spinnerController.Close();
            _windowsService.MessageWindowController.ShowRewardSucceededMessage(coins);
        }

        /// <summary>
        /// Failures for purchases this controller didn't start are ignored. Message order: purchase
        /// limit reached first, then a retryable server error, then the store error for the rest.
        /// </summary>
        private void StoreServiceOnServerPurchaseFailed(IPurchaseStoreItem purchaseStoreItem,
                                                        protocol.ActionError actionError,
                                                        bool shouldRetry)
        {
            _connectionManager.UserActivity();
            if (!this.View.IsShown)
                return;
            if (!ReferenceEquals(_currentPurchaseStoreItem, purchaseStoreItem))
                return;

            if (actionError == protocol.ActionError.PurchaseLimitReached)
                _windowsService.MessageWindowController.ShowPurchaseLimitReachedError();
            else if (shouldRetry)
                _windowsService.MessageWindowController.ShowServerPurchaseError();
            else
                _windowsService.MessageWindowController.ShowStorePurchaseError();

            PurchaseFailedOrCancelled();
        }

        /// <summary>
        /// Unlike the server failure, this event is handled without matching the purchase item.
        /// </summary>
        private void StoreServiceOnStorePurchaseFailed(IPurchaseStoreItem purchaseStoreItem)
        {
            _connectionManager.UserActivity();
            if (!this.View.IsShown)
                return;

            PurchaseFailedOrCancelled();
            _windowsService.MessageWindowController.ShowStorePurchaseError();
        }

        /// <summary>
        /// Every tab change from the view goes to the coin listing; when the coin store isn't
        /// ready, the store error message is shown instead.
        /// </summary>
        private void ViewOnStoreTypeChanged()
        {
            _connectionManager.UserActivity();
            SetPurchaseStoreItems();
        }

        /// <summary>
        /// Reports the stored action, so a RentChunk exit and a plain close reach the single
        /// subscriber through the same event.
        /// </summary>
        protected override void OnClosed()
        {
            _closed?.Invoke(_action);
        }

        /// <summary>
        /// In the Purchase listing, quitFromStore leaves the store. Failing that, the coin listing
        /// opened from the skin list returns to it, and the one opened for an exchange shortfall
        /// reopens that exchange. Unless the store was left, the exchange listing is rebuilt
        /// afterwards. FreeCoins steps back to the coin listing.
        /// </summary>
        protected override void OnEscapePressed()
        {
            switch (_currentStoreType)
            {
                case StoreType.Purchase:
                    if (_quitFromStore)
                    {
                        base.OnEscapePressed();
                    }
                    else if (_coinsStoreWasShownFromSkinList)
                    {
                        ShowSkinList();
                        _currentExchangeStoreItem = null;
                    }
                    else if (_backToExchange)
                    {
                        _backToExchange = false;
                        
                        Exchange(_currentExchangeStoreItem);
                    }

                    // The flag is spent by one Escape, so a later Escape in a reopened store
                    // behaves normally.
                    if (_quitFromStore)
                    {
                        _quitFromStore = false;
                    }
                    else
                    {
                        SetStoreItems(StoreType.Exchange);
                    }
                    
                    break;
                case StoreType.FreeCoins:
                    SetPurchaseStoreItems();
                    break;
                case StoreType.Exchange:
                case StoreType.None:
                    base.OnEscapePressed();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        /// <summary>
        /// On confirm, switches to the coin listing and buys the pack covering the exchange cost.
        /// The exchange is stored again because the buy window callback cleared it; a successful
        /// purchase or Escape uses it to reopen the exchange.
        /// </summary>
        private void InsufficientFundsDialogWindowControllerOnClosed(WindowButtonType windowButtonType,
                                                                     IExchangeStoreItem exchange)
        {
            _connectionManager.UserActivity();
            if (windowButtonType == WindowButtonType.Positive)
            {
                SetPurchaseStoreItems();
                Purchase(exchange.Cost);
                _currentExchangeStoreItem = exchange;
            }
        }

        /// <summary>
        /// amount 0 lets the quantitative window use its own default quantity, and a positive
        /// amount presets it (used for the inventory space retry). The item is stored before
        /// dispatch so that callbacks can find it.
        /// </summary>
        private void Exchange(IExchangeStoreItem storeItem, int amount = 0)
        {
            if (storeItem == null)
            {
                SLogger.LogError(SLogger.LogComponents.Store,
                                 "storeItem == null in Exchange method. This shouldn't happen.");
                return;
            }

            _connectionManager.UserActivity();
            _currentExchangeStoreItem = storeItem;
            switch (storeItem.Type)
            {
                case ClientExchangeType.SkinPack:
                    ShowSkinList();
                    break;
                // Single skins are sold only from the skin list, so this case only logs.
                case ClientExchangeType.Skin:
                    SLogger.LogError(SLogger.LogComponents.Store,
                                     "We can't buy skin directly from Store window. This shouldn't happen. ©");
                    break;
                case ClientExchangeType.Item:
                    var quantitativeExchangeStoreItem = storeItem as IQuantitativeExchangeStoreItem;
                    if (quantitativeExchangeStoreItem == null)
                    {
                        SLogger.LogError(SLogger.LogComponents.Store,
                                         "Can't cast to IQuantitativeExchangeStoreItem");
                        // A failed cast closes the store instead of leaving a half-opened buy
                        // flow.
                        Close();
                        return;
                    }

                    if (amount > 0)
                    {
                        _buyQuantitativeStoreItemWindowController.Show(
                            quantitativeExchangeStoreItem, amount);
                    }
                    else
                    {
                        _buyQuantitativeStoreItemWindowController.Show(
                            quantitativeExchangeStoreItem);
                    }

                    // This callback receives both the pressed button and the quantity chosen in
                    // the window.
                    _buyQuantitativeStoreItemWindowController.Closed +=
                        BuyStoreItemWindowControllerOnClosed;
                    break;
                case ClientExchangeType.RentChunk:
                    GoToRentChunk();
                    break;
                default:
                    // Remaining types are one-time purchases, so an owned item shows a message and
                    // no buy window.
                    if (storeItem.Purchased)
                    {
                        _windowsService.MessageWindowController.ShowAlreadyPurchased();
                        return;
                    }

                    _buyStoreItemWindowController.Show(storeItem);
                    // The simple window reports only the button, so the amount falls back to 1.
                    _buyStoreItemWindowController.Closed += wbt => BuyStoreItemWindowControllerOnClosed(wbt);
                    break;
            }
        }

        /// <summary>
        /// Closes the store with the ShowRentChunk action so the subscriber can open the rent
        /// screen.
        /// </summary>
        private void GoToRentChunk()
        {
            _connectionManager.UserActivity();
            _action = StoreControllerActionType.ShowRentChunk;
            this.OnClosed();
        }

        /// <summary>
        /// Retries only when some space is left: with 2 free slots, the quantitative window opens
        /// preset to 2.
        /// </summary>
        private void MessageWindowControllerOnClosed(IExchangeStoreItem exchangeStoreItem,
                                                     int availableInventorySpace)
        {
            if (availableInventorySpace > 0)
                Exchange(exchangeStoreItem, availableInventorySpace);
        }

        /// <summary>
        /// Packs are sorted by RevenueAmount, and the first one covering the shortfall is chosen.
        /// Cost 300 with 120 coins gives a lack of 180; with packs of 100, 250 and 500, the 250
        /// pack is bought. A lack of 600 falls back to the largest pack, and a balance above the
        /// cost picks the smallest pack.
        /// </summary>
        private void Purchase(long cost)
        {
            _connectionManager.UserActivity();
            long lack = cost - _account.Coins;
            List<IPurchaseStoreItem> purchases = _storeService.Purchases
                                                              .OrderBy(p => p.RevenueAmount)
                                                              .ToList();
            IPurchaseStoreItem purchase =
                purchases.FirstOrDefault(p => p.RevenueAmount >= lack);
            if (purchase == null)
            {
                purchase = purchases.LastOrDefault();
                if (purchase == null)
                {
                    SLogger.LogError(SLogger.LogComponents.Store,
                                     "Can't find any purchase");
                    return;
                }
            }

            Purchase(purchase);
            // Set only after a purchase was started, so a missing pack leaves the return path
            // unchanged.
            _backToExchange = true;
        }

        /// <summary>
        /// In the Windows and macOS editors, the chosen pack is swapped for one fixed SKU from the
        /// service's list; if it is missing, nothing is bought. The started item is recorded so
        /// later service events can be matched to it.
        /// </summary>
        private void Purchase(IPurchaseStoreItem purchase)
        {
            if (UnityEngine.Application.platform == RuntimePlatform.WindowsEditor ||
                UnityEngine.Application.platform == RuntimePlatform.OSXEditor)
            {
                purchase = _storeService.Purchases.FirstOrDefault(p => p.Sku == "com_dorletix_planetofc_0_99_coins");
                if (purchase == null)
                {
                    SLogger.LogError(SLogger.LogComponents.Store,
                                     "Missing purchase with Sku 'testcoins'. Due to that fact that we have serverside validation - it can't be tested.");
                    return;
                }
            }

            _currentPurchaseStoreItem = purchase;
            _storeService.Purchase(purchase.Sku);
            _spinnerController.Show(WaitingType.None, -1);
        }

        /// <summary>
        /// Clears every pending purchase link, including the skin list return item, so a later skin
        /// list opens on the current exchange instead.
        /// </summary>
        private void PurchaseFailedOrCancelled()
        {
            _connectionManager.UserActivity();
            _spinnerController.Close();
            _currentPurchaseStoreItem = null;
            _backToExchange = false;
            _skinListExchangeStoreItem = null;
        }

        /// <summary>
        /// Shared by Close and Release. It returns pooled item views and resets the coin sentinel
        /// so reopening doesn't animate. It also undoes the spinner setup from Show and ShowView.
        /// The store type is left alone because Show resets it.
        /// </summary>
        private void Reset()
        {
            _storeItemFactory.PutAll();
            _previousCoinsValue = int.MinValue;
            _spinnerController.Interrupted -= SpinnerControllerOnInterrupted;
            _connectionManager.ProcessSpinnerInterrupt(true);
            _currentPurchaseStoreItem = null;
            _getItemCountFunc = null;
            _backToExchange = false;
        }

        private void SetExchangeStoreItems()
        {
            _connectionManager.UserActivity();
            // Clearing the pool and resetting the scroll happen only when entering this listing; a
            // refresh of the same listing keeps the position.
            var resetPosition = _currentStoreType != StoreType.Exchange;
            if (resetPosition)
            {
                _currentStoreType = StoreType.Exchange;
                _storeItemFactory.PutAll();
            }

            foreach (IExchangeStoreItem exchange in _storeService.Exchanges)
            {
                // -1 for both values means the item view gets no counter.
                var inventoryCount = -1;
                var inventoryCountLimit = -1;
                switch (exchange.Type)
                {
                    case ClientExchangeType.Skin:
                        continue;
                    // The default skin pack is hidden. Other packs show purchased skins out of all
                    // skins: a pack of 8 skins with 3 bought gives counts 3 and 8.
                    case ClientExchangeType.SkinPack:
                        if (ReferenceEquals(exchange, _storeService.DefaultSkinPack))
                        {
                            continue;
                        }
                        List<IExchangeStoreItem> skins =
                            _skinService.GetSkinsBySkinPackId(exchange.Id);
                        inventoryCountLimit = skins.Count;
                        inventoryCount = skins.Count(i => i.Purchased);
                        break;
                    // Items appear only when ShowItems is on. A failed cast or missing count
                    // function logs and still creates the view with a count of -1.
                    case ClientExchangeType.Item:
                        if (!ShowItems)
                        {
                            continue;
                        }
                        var quantitativeExchange = exchange as IQuantitativeExchangeStoreItem;
                        if (quantitativeExchange == null)
                        {
                            SLogger.LogError(SLogger.LogComponents.Store,
                                             "Cant' cast exchange as IQuantitativeExchangeStoreItem. This shouldn't happen. Never ever.");
                            break;
                        }

                        if (_getItemCountFunc == null)
                        {
                            SLogger.LogError(SLogger.LogComponents.Store,
                                             "_getItemCountFunc == null. This shouldn't happen. Never ever.");
                            break;
                        }

                        inventoryCount = _getItemCountFunc(quantitativeExchange.InventoryItemType,
                                                           quantitativeExchange.MetaData,
                                                           true);
                        break;
                    // Remove Ads is hidden when the configuration disables it. It is also hidden
                    // when ads are unavailable and the account hasn't bought it, so an owner still
                    // sees it when ads are off.
                    case ClientExchangeType.RemoveAds:
                        if ((!AdsToolsController.AdsAvailable && !_account.RemoveAdsPurchased) ||
                            !_configurationService.Configuration.ShowRemoveAds)
                        {
                            continue;
                        }

                        break;
                    case ClientExchangeType.RentChunk:
                        if (!ShowRentChunkButton)
                        {
                            continue;
                        }

                        break;
                }

                // Every view that isn't skipped gets the click handler and is placed under the
                // view's store items transform.
                IStoreItemView itemView = this._storeItemFactory.Create(exchange.Id);
                itemView.Clicked += StoreItemViewOnClicked;
                itemView.Initialize(_view.StoreItemsTransform, exchange, inventoryCount, inventoryCountLimit);
            }

            UpdateView(false, resetPosition);
        }

        /// <summary>
        /// Shared guard for entering the coin listing, used by tab changes, readiness events,
        /// Escape and the insufficient funds path.
        /// </summary>
        private void SetPurchaseStoreItems()
        {
            if (_storeService.CoinsStoreReady)
            {
                SetStoreItems(StoreType.Purchase);
            }
            else
            {
                _windowsService.MessageWindowController.ShowStoreError();
            }
        }

        /// <summary>
        /// The view mode is set and the reward views returned on every call, whichever listing
        /// follows.
        /// </summary>
        private void SetStoreItems(StoreType storeType)
        {
            _connectionManager.UserActivity();
            _view.SetStoreMode(storeType);

            _rewardStoreItemFactory.PutAll();

            switch (storeType)
            {
                case StoreType.Purchase:
                    var resetPosition = _currentStoreType != StoreType.Purchase;
                    if (resetPosition)
                    {
                        _currentStoreType = StoreType.Purchase;
                        _storeItemFactory.PutAll();
                    }
                    
                    // If the coin store isn't ready, the call falls back to the exchange listing,
                    // which sets the view mode again for Exchange.
                    if (!_storeService.CoinsStoreReady)
                    {
                        SLogger.LogError(SLogger.LogComponents.Store,
                                         "_storeService.Purchases.Count == 0! This shouldn't happen");
                        SetStoreItems(StoreType.Exchange);
                        return;
                    }

                    foreach (IPurchaseStoreItem purchase in _storeService.Purchases)
                    {
                        // Hidden packs stay purchasable through Purchase(long) but don't appear in
                        // the listing.
                        if (!purchase.IsVisible)
                        {
                            continue;
                        }

                        IStoreItemView itemView = this._storeItemFactory.Create(purchase.Id);
                        itemView.Initialize(_view.StoreItemsTransform, purchase, -1, -1);
                        itemView.Clicked += StoreItemViewOnClicked;
                    }

                    foreach (IFakePurchaseStoreItem purchaseStoreItem in _storeService.FakePurchases)
                    {
                        IStoreItemView itemView =
                            this._storeItemFactory.Create(purchaseStoreItem.Id);
                        itemView.Initialize(_view.StoreItemsTransform, purchaseStoreItem, -1, -1);
                        itemView.Clicked += StoreItemViewOnClicked;
                    }

                    // The remove-ads-with-any-purchase label appears only if the service offers
                    // it, the account doesn't own Remove Ads, the configuration shows it, and ads
                    // are available.
                    bool removeAdsLabelCondition = _storeService.RemoveAdsWithAnyPurchase &&
                                                   !_account.RemoveAdsPurchased &&
                                                   _configurationService.Configuration.ShowRemoveAds &&
                                                   AdsToolsController.AdsAvailable;
                    UpdateView(removeAdsLabelCondition, resetPosition);
                    break;
                case StoreType.Exchange:
                    SetExchangeStoreItems();
                    break;
                // Always clears the item pool, even when already on FreeCoins. Each reward view is
                // placed below the previous one, spaced by its own height plus 10; the first has
                // no previous view.
                case StoreType.FreeCoins:
                    _currentStoreType = StoreType.FreeCoins;
                    _storeItemFactory.PutAll();
                    IRewardStoreItemView previousRewardStoreItemView = null;
                    foreach (IRewardStoreItem rewardStoreItem in _storeService.Rewards)
                    {
                        // A rewarded video entry is skipped when no rewarded ad is ready, so a
                        // reward is never offered without an ad to play.
                        if (rewardStoreItem.RewardStoreItemType ==
                                RewardStoreItemType.RewardedVideo &&
                            !AdsToolsController.IsReady(AdsType.Rewarded))
                        {
                            SLogger.Log(SLogger.LogComponents.Store,
                                        () =>
                                            "Skipping RewardedVideo because we don't have such ads provider");
                            continue;
                        }

                        IRewardStoreItemView rewardStoreItemView =
                            _rewardStoreItemFactory.Create();
                        rewardStoreItemView.Initialize(_view.RewardStoreItemsTransform,
                                                       rewardStoreItem);
                        rewardStoreItemView.SetAfter(SetAfterDirection.Bottom,
                                                     previousRewardStoreItemView,
                                                     rewardStoreItemView.Height + 10);
                        rewardStoreItemView.Clicked += RewardItemViewOnClicked;

                        previousRewardStoreItemView = rewardStoreItemView;
                    }

                    UpdateView(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(storeType));
            }
        }

        /// <summary>
        /// The lambda keeps the exchange, because the buy window callback clears
        /// _currentExchangeStoreItem right after this call.
        /// </summary>
        private void ShowInsufficientFundsDialog(IExchangeStoreItem exchange)
        {
            _windowsService.DialogWindowController.ShowInsufficientFundsMessage();                
            _windowsService.DialogWindowController.Closed +=
                windowButtonType => InsufficientFundsDialogWindowControllerOnClosed(windowButtonType,
                    exchange);
        }

        /// <summary>
        /// The item saved from the coin store return path is used once and then cleared. Otherwise
        /// the list opens on the current exchange with the extra true flag.
        /// </summary>
        private void ShowSkinList()
        {
            _connectionManager.UserActivity();
            _skinListIsShowing = true;
            _skinListController.Closed += SkinListControllerOnClosed;
            if (_skinListExchangeStoreItem == null)
            {
                _skinListController.Show(_currentExchangeStoreItem, true);
            }
            else
            {
                _skinListController.Show(_skinListExchangeStoreItem);
                _skinListExchangeStoreItem = null;
            }
        }

        /// <summary>
        /// The label flag is passed straight to the view; null is the default when a caller does
        /// not set it. Coins are animated only on a change after the first call: going from 200 to
        /// 150 animates with false and plays the coin sound, and going from 200 to 300 animates
        /// with true.
        /// </summary>
        private void UpdateView(bool? showRemoveAdsWithAnyPurchaseLabel = null,
                                bool resetPosition = true)
        {
            long newCoinsValue = _account.Coins;
            _view.Update(newCoinsValue, showRemoveAdsWithAnyPurchaseLabel, resetPosition);

            if (_previousCoinsValue != newCoinsValue)
            {
                if (_previousCoinsValue != int.MinValue)
                {
                    bool isSpentCoins = newCoinsValue < _previousCoinsValue;
                    _view.AnimateLabel(!isSpentCoins);
                    _audioController.PlayCoins();
                }

                _previousCoinsValue = newCoinsValue;
            }
        }
    }
}
