/*
 * A store controller that hands every dependency except the tools service to the base store
 * controller. It uses the tools service only to set whether the rent-chunk button is shown.
 */
using Planet.Controller.Audio;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Spinner;
using Planet.Controller.Store.BuyStoreItemWindow;
using Planet.Controller.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow;
using Planet.Controller.Store.SkinList;
using Planet.Model.Options;
using Planet.Service.Configuration;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.Skin;
using Planet.Service.Store;
using Planet.Service.Tools;
using Planet.View;
using Planet.View.Factory;
using Planet.View.Store;
using Planet.View.Store.RewardItem;

namespace Planet.Controller.Store
{
    class CreativeStoreController : StoreController
    {
        public CreativeStoreController(IStoreView view, IViewStack viewStack, IStoreService storeService, IAccount account,
            IStoreDictionaryPoolableFactory storeItemFactory, ISpinnerController spinnerController, IBuyStoreItemWindowController buyStoreItemWindowController,
            IWindowsService windowsService, ISkinListController skinListController, ISkinService skinService, IBuyQuantitativeStoreItemWindowController buyQuantitativeStoreItemWindowController,
            IConnectionManager connectionManager, IAudioController audioController, IAdsToolsController adsToolsController, IPoolableFactory<IRewardStoreItemView> rewardStoreItemFactory,
            IToolsService toolsService, IConfigurationService configurationService)
            : base(view, viewStack, storeService, account, storeItemFactory, spinnerController, buyStoreItemWindowController, windowsService, skinListController,
                   skinService, buyQuantitativeStoreItemWindowController, connectionManager, audioController, adsToolsController, rewardStoreItemFactory, configurationService)
        {
            // ShowRentChunkButton is taken from IsMapRentable in the setup protocol settings once,
            // when the controller is built.
            ShowRentChunkButton = toolsService.SetupProtocolSettings.IsMapRentable;
        }
    }
}
