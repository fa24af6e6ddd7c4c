/*
 * Sets up the shared store controller for single-player play. The constructor passes every
 * dependency to StoreController, in the same order, and then sets ShowRentChunkButton to false. So
 * the only difference from the base store is that the rent-chunk option is turned off. All other
 * store behaviour comes from the base class, because nothing else is declared here.
 */
using Planet.Service.Configuration;
using Uniject;
using Planet.Controller.Audio;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Spinner;
using Planet.Controller.Store;
using Planet.Controller.Store.BuyStoreItemWindow;
using Planet.Controller.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow;
using Planet.Controller.Store.SkinList;
using Planet.Model.Options;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.Skin;
using Planet.Service.Store;
using Planet.View;
using Planet.View.Factory;
using Planet.View.Store;
using Planet.View.Store.RewardItem;

namespace Planet.Controller.Store
{
    internal class SingleplayerStoreController : StoreController
    {
        /// <summary>
        /// Takes sixteen dependencies and passes each one to StoreController by position. None is
        /// kept in a field here, so the order must match the base constructor's parameters.
        /// </summary>
        public SingleplayerStoreController(IStoreView view, 
                                        IViewStack viewStack, 
                                        IStoreService storeService, 
                                        IAccount account, 
                                        IStoreDictionaryPoolableFactory storeItemFactory,
                                        ISpinnerController spinnerController,
                                        IBuyStoreItemWindowController buyStoreItemWindowController, 
                                        IWindowsService windowsService, 
                                        ISkinListController skinListController, 
                                        ISkinService skinService, 
                                        IBuyQuantitativeStoreItemWindowController buyQuantitativeStoreItemWindowController, 
                                        IConnectionManager connectionManager, 
                                        IAudioController audioController,
                                        IAdsToolsController adsToolsController,
                                        IPoolableFactory<IRewardStoreItemView> rewardStoreItemFactory,
                                        IConfigurationService configurationService)
            : base(view,
                    viewStack,
                    storeService,
                    account,
                    storeItemFactory,
                    spinnerController,
                    buyStoreItemWindowController,
                    windowsService,
                    skinListController,
                    skinService,
                    buyQuantitativeStoreItemWindowController,
                    connectionManager,
                    audioController,
                    adsToolsController,
                    rewardStoreItemFactory,
                    configurationService)
        {
            // This runs after the base constructor has finished, so it overrides whatever value
            // the base gave the property. Any code inside the base constructor that reads the flag
            // still sees the earlier value.
            ShowRentChunkButton = false;
        }
    }
}
