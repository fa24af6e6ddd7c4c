/*
 * Builds the in-game store catalogue and passes buying actions between Unity IAP, the game server
 * and the UI. The constructor wires the event handlers and starts billing once protocol settings
 * list purchases; Unity IAP then calls OnInitialized, which fills Purchases and raises Ready. A
 * bought product goes through ProcessPurchase, which validates the receipt, stores the receipt id
 * with its SKU in the persisted DeferredPurchases map and asks the server to apply it. Server
 * replies come back through the process-event handlers, which clear or keep that map; a retryable
 * failure starts a timer that resends every stored receipt. Exchanges, skin ownership and rewards
 * are rebuilt from account data by InitializeExchanges and PopulateRewards and reported to
 * listeners through the store events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Planet.Enums;
using Planet.Enums.Store;
using Planet.Model;
using Planet.Model.Map.Item;
using Planet.Model.Options;
using Planet.Model.Store;
using Planet.Service.ModalWindowsService;
using Planet.Service.Localization;
using Planet.Service.Map;
using Planet.Service.Network;
using Planet.Service.Options;
using Planet.Service.Rewards;
using Planet.Service.Skin;
using Planet.Service.Tools;
using Planet.Tools;
using UnityEngine;
using UnityEngine.Advertisements.MiniJSON;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using protocol;
using Uniject.Impl;

namespace Planet.Service.Store
{
    // Disable warnings about comparison between object of different types
    #pragma warning disable 0253
    internal class StoreService : IStoreService, IStoreListener
    {
        #region Fields

        private readonly IAccount _account;
        private readonly IOptionsService _optionsService;
        private readonly IProcessActionService _processActionService;
        private readonly IToolsService _toolsService;
        private readonly IRewardService _rewardService;
        private readonly Ads.IAdsManager _adsManager;
        private readonly ISkinService _skinService;
        private readonly IWindowsService _windowsService;

        /// <summary>
        /// Receipt ids resent by ProcessDeferredPurchases that still wait for a success reply. The
        /// purchase-success handler removes each one, shows a notice, and stops the retry timer
        /// once the list is empty.
        /// </summary>
        private readonly List<string> _processingDeferredPurchases = new List<string>();
        private readonly IItemSet _itemSet;
        /// <summary>
        /// Evaluated once, when the object is built, and passed with every purchase action so the
        /// server can tell which store issued the receipt.
        /// </summary>
        private readonly bool _isGooglePlay = UnityEngine.Purchasing.StandardPurchasingModule.Instance().appStore == AppStore.GooglePlay;
        /// <summary>
        /// Retry timer, null while no retry is scheduled. It is created only on a retryable server
        /// failure and set back to null when the retried receipts finish or none remain stored.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// Null until Unity IAP calls OnInitialized; Purchase refuses to start a purchase while it
        /// is null.
        /// </summary>
        private IStoreController _storeController;
        /// <summary>
        /// Created in InitializeBiller and used by ProcessPurchase on device platforms, so
        /// InitializeBiller must run before Unity IAP delivers any purchase.
        /// </summary>
        private CrossPlatformValidator _validator;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Handlers are subscribed before billing starts, so replies that follow the start of
        /// billing are caught. Purchases, FakePurchases and Rewards are created here, while
        /// Exchanges and DefaultSkinPack stay null until InitializeExchanges runs.
        /// </summary>
        public StoreService(IProcessActionService processActionService,
                            IProcessEventService processEventService,
                            IToolsService toolsService,
                            IItemSet itemSet,
                            IAccount account,
                            ISkinService skinService,
                            IOptionsService optionsService,
                            IWindowsService windowsService,
                            ILocalizationService localizationService,
                            IRewardService rewardService,
                            IUnityEventService eventService,
                            Ads.IAdsManager adsManager
                           )
        {
            _account = account;
            _skinService = skinService;
            _optionsService = optionsService;
            _windowsService = windowsService;
            _processActionService = processActionService;
            _toolsService = toolsService;
            _rewardService = rewardService;
            _adsManager = adsManager;
            _itemSet = itemSet;

            processEventService.ExchangeFailedEvent += ProcessEventServiceOnExchangeFailedEvent;
            processEventService.ExchangeSucceededEvent += ProcessEventServiceOnExchangeSucceededEvent;
            processEventService.PurchaseFailed += ProcessEventServiceOnPurchaseFailed;
            processEventService.PurchaseSucceeded += ProcessEventServiceOnPurchaseSucceeded;
            processEventService.ProductsUpdated += ProcessEventServiceOnProductsUpdated;
            processEventService.RewardActivitySucceeded += ProcessEventServiceOnRewardActivitySucceeded;
            processEventService.ActionFailed += ProcessEventServiceOnActionFailed;

            // These lists must exist before InitializePurchases runs, because OnInitialized adds
            // to Purchases and InitializeExchanges clears FakePurchases.
            Purchases = new List<IPurchaseStoreItem>();
			FakePurchases = new List<IFakePurchaseStoreItem>();
            Rewards = new List<IRewardStoreItem>();

            localizationService.LocalizationChanged += LocalizationServiceOnLocalizationChanged;

            // Starts Unity IAP now if protocol settings already hold purchases; otherwise it waits
            // for the settings-initialized event.
            InitializePurchases();

            _rewardService.ActionFailed += RewardServiceOnActionFailed;
            _rewardService.ActionSucceeded += RewardServiceOnActionSucceeded;

            eventService.ApplicationQuit += EventServiceOnApplicationQuit;
        }

        #endregion Constructors

        #region Events

        public event Action<IExchangeStoreItem> ExchangeSuccess;

        public event Action<IExchangeStoreItem, ActionError, int> ExchangeFailed;

        public event Action Ready;

        public event Action<IPurchaseStoreItem> PurchaseCanceled;

        public event Action<IPurchaseStoreItem> PurchaseSuccess;

        public event Action<long> RewardSuccess;

        public event Action<IPurchaseStoreItem, ActionError, bool> ServerPurchaseFailed;

        public event Action<IPurchaseStoreItem> StorePurchaseFailed;

        public event Action<RewardService.FailReason> RewardFailed;

        #endregion Events

        #region Properties

        public bool CoinsStoreReady { get; private set; }

        /// <summary>
        /// Placeholder skin pack with id -1, rebuilt by InitializeExchanges. While it is null, the
        /// account Updated handler has not been hooked yet.
        /// </summary>
        public IExchangeStoreItem DefaultSkinPack { get; private set; }

        public List<IExchangeStoreItem> Exchanges { get; private set; }

        public List<IFakePurchaseStoreItem> FakePurchases { get; private set; }

        /// <summary>
        /// Reset to false by Purchase and set to true by the server success reply, so it tells
        /// whether the last purchase the server handled was confirmed.
        /// </summary>
        public bool LastPurchaseSucceeded { get; private set; }

        public List<IPurchaseStoreItem> Purchases { get; private set; }

        /// <summary>
        /// Copied from protocol settings at the end of OnInitialized, so it stays false until
        /// billing initializes.
        /// </summary>
        public bool RemoveAdsWithAnyPurchase { get; private set; }

        public List<IRewardStoreItem> Rewards { get; private set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Only sends the request. The result comes back through the exchange succeeded and failed
        /// handlers, which look the item up by id in Exchanges.
        /// </summary>
        public void Exchange(long exchangeId, int amount = 1)
        {
            _processActionService.ExchangeAction(exchangeId, amount);
        }

        /// <summary>
        /// Rebuilds Exchanges from scratch in a fixed order: the default pack (id -1) and the
        /// chunk-rent entry (id -2), then one entry per Skin enum value, then every protocol
        /// product whose type is known. It also runs on each localization change, so names follow
        /// the current language.
        /// </summary>
        public void InitializeExchanges()
        {
            // DefaultSkinPack is null only before the first build, so the account handler is
            // subscribed once and not again on later rebuilds.
            if (DefaultSkinPack == null)
            {
                _account.Updated += AccountOnUpdated;
            }

            DefaultSkinPack = new DefaultExchangeStoreItem(-1, "Default", LangResources.Skins.Default, 0, ClientExchangeType.SkinPack);

            Exchanges = new List<IExchangeStoreItem>
            {
                DefaultSkinPack,
                new DefaultExchangeStoreItem(-2, ClientExchangeType.RentChunk.ToString(), LangResources.ChunkRent.RentChunk, 0, ClientExchangeType.RentChunk)
            };

            // Enum-based skin entries use the enum's integer value as their id.
            foreach (Enums.Skin skin in Enum.GetValues(typeof(Enums.Skin)))
            {
                Exchanges.Add(new DefaultExchangeStoreItem((int)skin, skin.ToString(), LangResources.Get(skin.ToString(), "Skins"), -1, ClientExchangeType.Skin));
            }

            foreach (pOldProduct product in _toolsService.SetupProtocolSettings.Exchanges)
            {
                pOldProduct exchange = product;
                ExchangeStoreItem exchangeStoreItem = null;

			    switch (exchange.type)
			    {
                    case OldProductType.SkinPack:
                    {
                        string name = LangResources.Store.RemoveAds;

                        // A skin pack counts as bought only when its own id is among the account's
                        // exchanged product ids.
                        bool purchased = _account.ExchangedItems.Any(p => p.product_id == exchange.id);
				        exchangeStoreItem = new ExchangeStoreItem(exchange, name, purchased);
                        break;
                    }
                    case OldProductType.Skin:
                    {
                        string name = LangResources.Get(exchange.key, "Skins");

                        bool purchased = _account.ExchangedItems.Any(p => p.product_id == exchange.id);

                        // A skin not exchanged directly still counts as bought when every product
                        // whose parent_id is this skin's id has been exchanged. For example,
                        // product 10 with children 11 and 12 is bought if the account holds both
                        // 11 and 12, but not if it holds only 11. With no children the loop never
                        // runs, so purchased stays true.
                        if (!purchased)
                        {
                            IEnumerable<pOldProduct> skins = _toolsService.SetupProtocolSettings.Exchanges.Where(t => t.parent_id == exchange.id);

                            purchased = true;

                            foreach (pOldProduct skin in skins)
                            {
                                pOldProduct cSkin = skin;
                                if (_account.ExchangedItems.Any(p => p.product_id == cSkin.id))
                                {
                                    continue;
                                }

                                purchased = false;
                                break;
                            }
                        }

                        exchangeStoreItem = new ExchangeStoreItem(exchange, name, purchased);
                        break;
                    }
                    case OldProductType.SkinTrial:
                        {
                            string name = LangResources.Get(exchange.key, "Skins");
                            // A trial counts as owned if the trial itself or its parent product
                            // was exchanged.
                            bool purchased = _account.ExchangedItems.Any(p => p.product_id == exchange.id || p.product_id == exchange.parent_id);
                            exchangeStoreItem = new ExchangeStoreItem(exchange, name, purchased);
                            break;
                        }
                    case OldProductType.Decoration:
				    {
				        // The item set is indexed by the product's item type. A missing item is
				        // logged and the product is left out of Exchanges, because
				        // exchangeStoreItem stays null.
				        Item item = _itemSet[exchange.item.type];

				        if (item == null)
				        {
				            SLogger.LogError(component: SLogger.LogComponents.Store, message: String.Format("ItemSet missing item with id: {0}", exchange.item.type));
				            break;
				        }

						// The display name depends on the item metadata, narrowed to short.
						string name = item.GetName((short)exchange.item.metadata);

						exchangeStoreItem = new QuantitativeExchangeStoreItem(exchange, name, item);
				        break;
				    }
                    default:
				        SLogger.LogError(component: SLogger.LogComponents.Store, message: String.Format("There is unknown ClientExchangeType: {0}", exchange.type));
				        break;
			    }

                if (exchangeStoreItem != null)
                {
                    Exchanges.Add(exchangeStoreItem);
                }
            }

            // The skin service receives the full rebuilt list, fixed entries included, after every
            // rebuild.
            _skinService.Initialize(Exchanges);

            // Rewards are rebuilt first because the free-coins entry below depends on whether any
            // reward exists.
            PopulateRewards();

            // FakePurchases holds at most one entry, the free-coins item, and only while Rewards
            // is not empty.
            FakePurchases.Clear();
            if (Rewards.Count > 0)
            {
                FakePurchases.Add(new FakePurchaseStoreItem(FakePurchaseType.FreeCoins, LangResources.Store.FreeCoins));
            }
        }

        public void InitiateProcessDeferredPurchases()
        {
            ProcessDeferredPurchases();
        }

        /// <summary>
        /// The outcome arrives later through the IStoreListener callbacks, not as a return value.
        /// The flag is reset before the controller check, so it also stays false when billing is
        /// not ready.
        /// </summary>
        public void Purchase(string id)
        {
            LastPurchaseSucceeded = false;

            if (_storeController == null)
            {
                SLogger.LogError(SLogger.LogComponents.Store, "Biller isn't initialized");
                return;
            }

            _storeController.InitiatePurchase(id);
        }

        /// <summary>
        /// The outcome comes back through RewardServiceOnActionSucceeded or
        /// RewardServiceOnActionFailed.
        /// </summary>
        public void Reward(IRewardStoreItem type)
        {
            _rewardService.PerformAction(type);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Refreshes rewards and re-derives Purchased for every exchange: an item is owned if its
        /// id or its ParentId appears among the exchanged product ids. For example, a skin with
        /// ParentId 10 turns purchased once pack 10 is exchanged.
        /// </summary>
        private void AccountOnUpdated()
        {
            PopulateRewards();

            foreach (IExchangeStoreItem exchangeStoreItem in Exchanges)
            {
				bool purchased = _account.ExchangedItems.Any(i => exchangeStoreItem.Id == i.product_id || exchangeStoreItem.ParentId == i.product_id);
                exchangeStoreItem.Purchased = purchased;
            }
        }

        private void EventServiceOnApplicationQuit()
        {
            // Stopping the timer keeps further Elapsed callbacks from resending receipts while the
            // app is shutting down.
            if (_timer != null)
            {
                _timer.Stop();
            }
        }

        private void LocalizationServiceOnLocalizationChanged()
        {
            // A full rebuild, so every localized name is fetched again in the new language.
            InitializeExchanges();
        }

		private void ProcessEventServiceOnActionFailed(ActionError actionError, pMessage.Type type)
        {
            // Only failures of reward requests are handled here; other action failures are
            // ignored.
            if (type != pMessage.Type.RewardRequest)
	        {
                return;
	        }

            // DuplicateRewardActivity maps to Duplicate, and every other error maps to
            // InternalError.
            RewardService.FailReason rewardFailReason = actionError == ActionError.DuplicateRewardActivity ? RewardService.FailReason.Duplicate : RewardService.FailReason.InternalError;

            OnRewardFailed(rewardFailReason);
        }

        private void ProcessEventServiceOnExchangeFailedEvent(ActionError actionError, long exchangeId, int availableInventorySpace)
        {
            SLogger.Log(SLogger.LogComponents.Store, () => String.Format("OnExchangeFailedEvent [error:{0} exchangeId:{1}]", actionError, exchangeId));

            // The id must be present in Exchanges, because First throws when nothing matches.
            OnExchangeFailed(Exchanges.First(p => p.Id == exchangeId), actionError, availableInventorySpace);
        }

        private void ProcessEventServiceOnExchangeSucceededEvent(long exchangeId)
        {
            SLogger.Log(SLogger.LogComponents.Store, () => String.Format("OnExchangeSucceededEvent [exchangeId:{0}]", exchangeId));

            IExchangeStoreItem item = Exchanges.First(p => p.Id == exchangeId);

	        // The item is marked first so that UpdateExchanges, when it checks whether a pack is
	        // complete, counts this skin as owned.
	        item.Purchased = true;

            UpdateExchanges(item);
            OnExchangeSuccess(item);

            var data = new Dictionary<string, string>
            { 
                { "ExchangeType", item.Type.ToString() },
                { "ExchangeKey", item.Key }, 
            };
            AnalyticsWrapper.LogEventWithParameters("ExchangeSucceeded", data);
        }

        private void ProcessEventServiceOnProductsUpdated(List<pInapp> pProducts)
        {
            // The new product list replaces the settings, and Unity IAP is initialized again with
            // the new SKUs. OnInitialized then appends the visible products to Purchases.
            _toolsService.SetupProtocolSettings.UpdateProducts(pProducts);
            InitializeBiller();
        }

        private void ProcessEventServiceOnPurchaseFailed(ActionError actionError, string receipt, bool shouldRetry)
        {
            SLogger.Log(SLogger.LogComponents.Store, () => String.Format("OnPurchaseFailed [error:{0} receiptId:{1} shouldRetry:{2}]", actionError, receipt, shouldRetry));

            // The receipt must be a key in the persisted map; the dictionary indexer throws
            // KeyNotFoundException otherwise.
            string sku = _optionsService.Options.DeferredPurchases[receipt];

            IPurchaseStoreItem storeItem = Purchases.First(p => p.Sku == sku);

            // If protocol spoil something, we wan't to retry
            if (shouldRetry)
            {
                // Only one timer runs. Later retryable failures reuse it, and each tick resends
                // every stored receipt.
                if (_timer == null)
                {
                    // The interval is read as milliseconds by System.Timers.Timer. Because
                    // AutoReset defaults to true, the timer keeps firing until it is stopped, and
                    // Elapsed runs on a thread-pool thread.
                    _timer = new Timer(_toolsService.SetupProtocolSettings.PurchaseValidationRetryInterval);
                    _timer.Elapsed += TimerOnElapsed;

                    _timer.Start();
                }
            }
            else
            {
                // A non-retryable failure drops the receipt and saves the map, so neither later
                // ticks nor later sessions resend it.
                _optionsService.Options.DeferredPurchases.Remove(receipt);

                _optionsService.SetDeferredPurchases(_optionsService.Options.DeferredPurchases);
            }

            OnServerPurchaseFailed(storeItem, actionError, shouldRetry);
        }

        /// <summary>
        /// One receipt may grant several product ids; each raises PurchaseSuccess with the matching
        /// item, or with null when no item matches. The receipt is removed from the persisted map
        /// after the loop.
        /// </summary>
        private void ProcessEventServiceOnPurchaseSucceeded(string receipt, List<int> productIds)
        {
            LastPurchaseSucceeded = true;

            // With no product ids, listeners get a single PurchaseSuccess with null and the loop
            // below does nothing.
            if (productIds.Count == 0)
            {
                SLogger.Log(SLogger.LogComponents.Store, () => String.Format("OnPurchaseSucceeded !(productIds.Count == 0)! [receiptId:{0}]", receipt));
                OnPurchaseSuccess(null);
            }

            foreach (int productId in productIds)
            {
                int id = productId;

                SLogger.Log(SLogger.LogComponents.Store,
                            () => String.Format("OnPurchaseSucceeded [receiptId:{0} productId:{1}]", receipt, id));

                IPurchaseStoreItem storeItem = Purchases.FirstOrDefault(p => p.Id == id);
                OnPurchaseSuccess(storeItem);

                // Notification for deferred purchase
                if (_processingDeferredPurchases.Contains(receipt))
                {
                    // Read here because the map entry for this receipt is removed only at the end
                    // of the method.
                    string sku = _optionsService.Options.DeferredPurchases[receipt];

                    _processingDeferredPurchases.Remove(receipt);

                    _windowsService.MessageWindowController.ShowDeferredPurchaseProcessed(Purchases.First(p => p.Sku == sku).Name);

                    // In case everything is done. Stop timer
                    if (_processingDeferredPurchases.Count == 0)
                    {
                        // The timer is stopped and set to null, so the next retryable failure
                        // creates a fresh one.
                        if (_timer != null)
                        {
                            _timer.Stop();
                        }

                        _timer = null;
                    }
                }

                // This could happen if event arrives called OnPurchaseFailed
                // and we try to retry during that time.
                // The "retry" protocol answers that we are successfully done.
                // In that case Purchases can already be cleared
                if (storeItem == null)
                {
                    SLogger.LogWarning(SLogger.LogComponents.Store, () => String.Format("There is no purchase with such id: {0}", productId));
                    continue;
                }

				// If the SKU is in the persisted iOS deferred list, it is removed, the list is
				// saved, and a success notice is shown.
				if (_optionsService.Options.IOSDeferredPurchases.Contains(storeItem.Sku))
				{
					_optionsService.Options.IOSDeferredPurchases.Remove(storeItem.Sku);

					_optionsService.SetIOSDeferredPurchases(_optionsService.Options.IOSDeferredPurchases);

					_windowsService.MessageWindowController.ShowIOSDeferredPurchaseSucceeded(storeItem.Name);
				}

                // In case that we already got coins - for planet's own transaction log
                var data = new Dictionary<string, string>
                { 
                    { "ExchangeType", "Coins" },
                    { "ExchangeKey",
						           string.Format("{0} coins", storeItem.RevenueAmount)
                    }, 
                };
                AnalyticsWrapper.LogEventWithParameters("ExchangeSucceeded", data);
            }

            // Runs after the loop, in the zero-id case too, so the confirmed receipt is not resent
            // on later ticks.
            _optionsService.Options.DeferredPurchases.Remove(receipt);
            _optionsService.SetDeferredPurchases(_optionsService.Options.DeferredPurchases);
        }

        private void ProcessEventServiceOnRewardActivitySucceeded(long rewardCoins)
        {
            OnRewardSuccess(rewardCoins);
        }

        private void RewardServiceOnActionFailed(RewardService.FailReason failReason)
        {
            SLogger.Log(SLogger.LogComponents.Store, () => String.Format("StoreServiceOnRewardFailed [reason: {0}]", failReason));

            OnRewardFailed(failReason);
        }

        private void RewardServiceOnActionSucceeded(RewardStoreItemType type)
        {
            SLogger.Log(SLogger.LogComponents.Store, () => String.Format("StoreServiceOnRewardSuccess [type: {0}]", type));

            // None has no matching server task, so it is rejected before anything is sent.
            if (type == RewardStoreItemType.None)
            {
                SLogger.LogError("Something went wrong. rewardStoreItemType can't be RewardStoreItemType.None!");
                return;
            }

            // The reward type is cast straight to the protocol task type, so the two enums must
            // share their numeric values.
            _processActionService.RewardedActivityAction((pPayableTaskType) type);
        }

        private void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            ProcessDeferredPurchases();
        }

        private void InitializePurchases()
        {
            // When protocol settings have no purchases yet, billing waits for the settings event
            // instead of starting with an empty product list.
            if (_toolsService.SetupProtocolSettings.Purchases == null || _toolsService.SetupProtocolSettings.Purchases.Count == 0)
            {
                _toolsService.ProtocolSettingsInitialized += ToolsServiceOnProtocolSettingsInitialized;
                SLogger.LogWarning(() => "ProtocolSettings.Purchases is emtpy! Waiting for protocol settings to be initialized.");
                return;
            }

            InitializeBiller();
        }

        private void ToolsServiceOnProtocolSettingsInitialized()
        {
            // The handler unsubscribes itself before retrying, so it runs once per wait even if
            // the settings event fires again.
            _toolsService.ProtocolSettingsInitialized -= ToolsServiceOnProtocolSettingsInitialized;
            SLogger.LogWarning(() => "Protocol settings are initialized. Initializing purchases.");

            InitializePurchases();
        }

        /// <summary>
        /// Registers every protocol SKU as a consumable, builds the receipt validator and starts
        /// Unity IAP with this object as listener. Unity IAP answers asynchronously through
        /// OnInitialized or OnInitializeFailed.
        /// </summary>
        private void InitializeBiller()
        {
            StandardPurchasingModule module = StandardPurchasingModule.Instance();

            // This mode only affects Unity's fake store, which is used when running in the editor.
            module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

            var builder = ConfigurationBuilder.Instance(module);

            foreach (pInapp p in _toolsService.SetupProtocolSettings.Purchases)
            {
                builder.AddProduct(p.sku, ProductType.Consumable);
            }

            // The validator checks receipts against the app identifier, so receipts issued for
            // another app fail validation.
            _validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), UnityEngine.Application.identifier);

            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Resends every stored receipt to the server and records each one as in progress. When the
        /// map is empty, the timer is stopped, detached from this handler and dropped.
        /// </summary>
        private void ProcessDeferredPurchases()
        {
            if (_optionsService.Options.DeferredPurchases.Count > 0)
            {
                foreach (KeyValuePair<string, string> keyValuePair in _optionsService.Options.DeferredPurchases)
                {
                    _processingDeferredPurchases.Add(keyValuePair.Key);

                    _processActionService.PurchaseAction(keyValuePair.Key, _isGooglePlay);

					// A blank receipt id is still sent, but it is also reported together with its
					// SKU.
					if (keyValuePair.Key.Trim() == String.Empty)
					{
						ProblemReportSender.SendReportAProblem("Empty receipt for purchase: " + keyValuePair.Value);
					}
                }
            }
            else if (_timer != null)
            {
                _timer.Stop();
                _timer.Elapsed -= TimerOnElapsed;
                _timer = null;
            }
        }

        /// <summary>
        /// Marks related exchanges after one exchange succeeds, keeping packs and their skins
        /// consistent in memory.
        /// </summary>
        private void UpdateExchanges(IExchangeStoreItem storeItem)
        {
            SLogger.Log(SLogger.LogComponents.Store, () => String.Format("{0} purchased", storeItem.Name));

            switch (storeItem.Type)
            {
				// If it is SkinPack purchase we unlock also all related skins
                case ClientExchangeType.SkinPack:
                    // Every exchange whose ParentId is the pack's id becomes purchased as well.
                    foreach (IExchangeStoreItem skin in Exchanges.Where(e => e.ParentId == storeItem.Id))
                    {
                        skin.Purchased = true;

                        SLogger.Log(SLogger.LogComponents.Store, () => String.Format("{0} also purchased", skin.Name));
                    }

                    break;
				// If we purchased a single skin we have to check if it was last one
				// that was needed for a skin pack. In that case we unlock skin pack as well
                case ClientExchangeType.Skin:
                    // For example, skins 11 and 12 have ParentId 10; buying 12 while 11 is owned
                    // makes all siblings purchased, so pack 10 is marked too. First throws if no
                    // exchange carries that parent id.
                    bool unlockSkinPack = Exchanges.Where(t => t.ParentId == storeItem.ParentId).All(p => p.Purchased);

                    if (unlockSkinPack)
                    {
                        SLogger.Log(SLogger.LogComponents.Store, () => "Bingo! Full skin pack!");

                        Exchanges.First(e => e.Id == storeItem.ParentId).Purchased = true;
                    }

                    break;
            }
        }

        private void PopulateRewards()
        {
            // In the underground build, Rewards is left untouched and only an error is logged if
            // the account still lists activities.
            if (Constants.IsUndergroundBuild)
            {
                if (_account.RewardedActivities.Count > 0)
                {
                    SLogger.LogError("There must be no rewarded activities in account for underground build. Tell about it server guys. They should read some logs :)");
                }

                return;
            }

            Rewards.Clear();

            foreach (pPayableTask activity in _account.RewardedActivities)
            {
                // The protocol activity type is cast directly to the reward type; the three
                // unknown task values are logged and left out.
                RewardStoreItemType storeItemType = (RewardStoreItemType) activity.type;

                switch (storeItemType)
                {
                    case RewardStoreItemType.UnknownPayableTask1:
                    case RewardStoreItemType.UnknownPayableTask2:
                    case RewardStoreItemType.UnknownPayableTask3:
                        SLogger.LogError("UnknownPayableTask in StoreService");
                        break;
                    default:
                        Rewards.Add(new RewardStoreItem(activity, LangResources.GetResourceByRewardStoreItemType(storeItemType), activity.reward_coins));
                        break;
                }
            }

            // If no reward is a rewarded video, the ads manager turns rewarded ads off. All
            // returns true on an empty list, so an empty Rewards disables them too.
            if (Rewards.All(r => r.RewardStoreItemType != RewardStoreItemType.RewardedVideo))
            {
                _adsManager.DisableRewarded();
            }
        }

        private void OnReady()
        {
            // The handler is copied to a local before the null check, so an unsubscription between
            // the check and the call cannot leave it null.
            Action handler = Ready;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnExchangeSuccess(IExchangeStoreItem item)
        {
            if (ExchangeSuccess != null)
            {
                ExchangeSuccess(item);
            }
        }

        private void OnExchangeFailed(IExchangeStoreItem item, ActionError error, int availableInventorySpace)
        {
            if (ExchangeFailed != null)
            {
                ExchangeFailed(item, error, availableInventorySpace);
            }
        }

        private void OnPurchaseSuccess(IPurchaseStoreItem item)
        {
            if (PurchaseSuccess != null)
            {
                PurchaseSuccess(item);
            }
        }

        private void OnPurchaseCanceled(IPurchaseStoreItem item)
        {
            if (PurchaseCanceled != null)
            {
                PurchaseCanceled(item);
            }
        }

        private void OnRewardFailed(RewardService.FailReason failReason)
        {
            if (RewardFailed != null)
            {
                RewardFailed(failReason);
            }
        }

        private void OnRewardSuccess(long rewardCoins)
        {
            if (RewardSuccess != null)
            {
                RewardSuccess(rewardCoins);
            }
        }

        private void OnServerPurchaseFailed(IPurchaseStoreItem item, ActionError actionError, bool shouldRetry)
        {
            if (ServerPurchaseFailed != null)
            {
                ServerPurchaseFailed(item, actionError, shouldRetry);
            }
        }

        private void OnStorePurchaseFailed(IPurchaseStoreItem obj)
        {
            if (StorePurchaseFailed != null)
            {
                StorePurchaseFailed(obj);
            }
        }

        #endregion Private Methods
        #region IStoreListener

        /// <summary>
        /// Only logs the reason. Ready is not raised and _storeController is not set here, so
        /// Purchase keeps refusing while billing has never initialized.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason errors)
        {
            SLogger.Log(SLogger.LogComponents.Store, () => "Billing failed to initialize!");
            switch (errors)
            {
                case InitializationFailureReason.AppNotKnown:
                    SLogger.LogError(SLogger.LogComponents.Store, "Is your App correctly uploaded on the relevant publisher console?");
                    break;
                case InitializationFailureReason.PurchasingUnavailable:
                    SLogger.LogError(SLogger.LogComponents.Store, "Billing disabled!");
                    break;
                case InitializationFailureReason.NoProductsAvailable:
                    SLogger.LogError(SLogger.LogComponents.Store, "No products available for purchase!");
                    break;
            }
        }

        /// <summary>
        /// Returns Complete once the receipt is handed to the server; delivery to the server is
        /// then tracked through the persisted DeferredPurchases map. Pending is returned only when
        /// the receipt cannot be parsed, so Unity IAP keeps the transaction open.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            string receipt = e.purchasedProduct.receipt;
            string id = e.purchasedProduct.definition.id;

            #region UnityReceiptValidation

            // Local validation runs only on Android, iPhone and macOS players. An invalid receipt
            // is completed without being sent to the server, so no content is granted.
            if (UnityEngine.Application.platform == RuntimePlatform.Android ||
                UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer ||
                UnityEngine.Application.platform == RuntimePlatform.OSXPlayer)
            {
                try
                {
                    _validator.Validate(receipt);
                }
                catch (IAPSecurityException)
                {
                    SLogger.LogError(SLogger.LogComponents.Store, "Invalid receipt, not unlocking content");
                    return PurchaseProcessingResult.Complete;
                }
            }

            #endregion UnityReceiptValidation

            string log = String.Format("Id: {0} Receipt: {1}", id, receipt);

            SLogger.Log(SLogger.LogComponents.Store, () => log);
            SLogger.LogToReport(SLogger.LogComponents.Store, log);

            string receiptId;

            // Inside the editor, a fixed test receipt replaces the store receipt before it is sent
            // to the server.
            if (UnityEngine.Application.platform == RuntimePlatform.WindowsEditor || UnityEngine.Application.platform == RuntimePlatform.OSXEditor)
            {


                receiptId = "{\"json\":\"{\\\"orderId\\\":\\\"GPA.0000-0000-0000-00000\\\",\\\"packageName\\\":\\\"com.example.colorgame\\\",\\\"productId\\\":\\\"com_example_colorgame_0_99_coins\\\",\\\"purchaseTime\\\":1451378850504,\\\"purchaseState\\\":0,\\\"purchaseToken\\\":\\\"<PURCHASE_TOKEN>\\\"}\",\"signature\":\"<SIGNATURE>\"}";

                SLogger.Log(SLogger.LogComponents.Store, () => "UnityEditor test purchase! ActionFactory.CreatePurchaseAction id: testcoins");
            }
            else
            {
                #region FacebookServerSideSegment
                // Unity IAP receipts are JSON objects whose Payload field holds the store's own
                // receipt. That payload becomes the id sent to the server and the key in
                // DeferredPurchases.
                var facebookObject = Json.Deserialize(receipt) as Dictionary<string, object>;

                if (facebookObject == null || !facebookObject.ContainsKey("Payload"))
                {
                    SLogger.LogError(SLogger.LogComponents.Store, String.Format("Receipt is null or invalid: {0}", receipt));
                    return PurchaseProcessingResult.Pending;
                }

                receiptId = facebookObject["Payload"].ToString();

                #endregion
            }

            // The receipt is stored before the server call, so if the app stops before a reply it
            // stays in the map and ProcessDeferredPurchases resends it. A repeated delivery keeps
            // the first entry.
            if (!_optionsService.Options.DeferredPurchases.ContainsKey(receiptId))
            {
                _optionsService.Options.DeferredPurchases.Add(receiptId, id);

                _optionsService.SetDeferredPurchases(_optionsService.Options.DeferredPurchases);
            }

            _processActionService.PurchaseAction(receiptId, _isGooglePlay);

            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Four hard failures raise StorePurchaseFailed. A pending existing purchase is only
        /// logged, and any other reason, such as a user cancel, raises PurchaseCanceled. First
        /// throws if the SKU is not in Purchases.
        /// </summary>
        public void OnPurchaseFailed(Product item, PurchaseFailureReason reason)
        {
            string productId = item.definition.id;
            switch (reason)
            {
                case PurchaseFailureReason.PurchasingUnavailable:
                case PurchaseFailureReason.ProductUnavailable:
                case PurchaseFailureReason.SignatureInvalid:
                case PurchaseFailureReason.PaymentDeclined:
                    SLogger.LogWarning(SLogger.LogComponents.Store, () => String.Format("OnPurchaseFailed [item: {0}; reason: {1}]", productId, reason));
                    IPurchaseStoreItem storeItem = Purchases.First(p => p.Sku == productId);

					// A failed iOS deferred purchase is removed from the persisted list, and a
					// failure notice is shown.
					if (_optionsService.Options.IOSDeferredPurchases.Contains(productId))
					{
						_optionsService.Options.IOSDeferredPurchases.Remove(storeItem.Sku);

						_optionsService.SetIOSDeferredPurchases(_optionsService.Options.IOSDeferredPurchases);

						_windowsService.MessageWindowController.ShowIOSDeferredPurchaseFailed(storeItem.Name);
					}

                    OnStorePurchaseFailed(storeItem);
                    break;
                case PurchaseFailureReason.ExistingPurchasePending:
                    SLogger.LogError(SLogger.LogComponents.Store, "This shouldn't happen. UI-ka must be locked down during purchase");
                    break;
                default:
                    SLogger.Log(SLogger.LogComponents.Store, () => "OnPurchaseCancelled " + productId);
                    OnPurchaseCanceled(Purchases.First(p => p.Sku == productId));
                    break;
            }
        }

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
            // Stored first, so Purchase can start buying as soon as this callback runs.
            _storeController = controller;

			SLogger.Log(SLogger.LogComponents.Store, () => "UnityPurchasing.OnInitialized. Available items:");
			foreach (var item in controller.products.all)
			{
				if (item.availableToPurchase)
				{
                    SLogger.Log(SLogger.LogComponents.Store, () => String.Join(" - ",
						new[]
						{
							item.metadata.localizedTitle,
							item.metadata.localizedDescription,
							item.metadata.isoCurrencyCode,
							item.metadata.localizedPrice.ToString(),
							item.metadata.localizedPriceString,
							item.transactionID,
							item.receipt
						}));
				}
			}

            // Keyed by store-specific id, and protocol SKUs are matched against that key.
            // ToDictionary throws if two products share an id.
            Dictionary<string, Product> productDictionary = _storeController.products.all.ToDictionary(x => x.definition.storeSpecificId);

            foreach (pInapp purchase in _toolsService.SetupProtocolSettings.Purchases)
            {
                if (productDictionary.ContainsKey(purchase.sku))
                {
                    Product product = productDictionary[purchase.sku];

                    // A product whose localized title starts with '#' is treated as unavailable
                    // even when the store offers it.
                    bool availableToPurchase = product.availableToPurchase && 
							!(product.metadata.localizedTitle.StartsWith("#"));

                    // Only products that are visible in the protocol and available in the store
                    // are shown, and they are appended in protocol order.
                    if (purchase.is_visible && availableToPurchase)
                    {
                        var purchaseStoreItem = new PurchaseStoreItem(purchase, product);
                        Purchases.Add(purchaseStoreItem);
                    }
                }
            }

            if (Purchases.Count == 0)
            {
                CoinsStoreReady = false;
                SLogger.LogError(SLogger.LogComponents.Store, "There is no available purchases!");
            }
            else
            {
                CoinsStoreReady = true;
            }

            // The purchase with the lowest Price sets the base rate of coins per unit of price,
            // and every purchase gets that rate. For example, 100 coins at 0.99 gives about
            // 101.01.
            IPurchaseStoreItem lastPurchase = Purchases.OrderBy(p => p.Price).FirstOrDefault();

            if (lastPurchase != null)
            {
                float bonusAmount = lastPurchase.RevenueAmount / lastPurchase.Price;

                foreach (IPurchaseStoreItem purchase in Purchases)
                {
                    purchase.SetBonusAmount(bonusAmount);
                }
            }

            RemoveAdsWithAnyPurchase = _toolsService.SetupProtocolSettings.RemoveAdsWithAnyPurchase;

            // Ready is raised last, so listeners see the filled Purchases list and the final
            // flags.
            OnReady();
        }

        #endregion
    }
}
