/*
 * A store controller variant that passes every dependency it receives straight to the shared
 * StoreController base. Its only difference from the base is that it sets the inherited ShowItems
 * flag during construction; all other behaviour comes from the base class.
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
using Planet.View;
using Planet.View.Factory;
using Planet.View.Store;
using Planet.View.Store.RewardItem;

namespace Planet.Controller.Store
{
    internal class SurvivalStoreController : StoreController
    {
        /// <summary>
        /// Each argument is forwarded unchanged, and in the same order, to the base constructor.
        /// </summary>
        public SurvivalStoreController(IStoreView view, IViewStack viewStack, IStoreService storeService,
            IAccount account, IStoreDictionaryPoolableFactory storeItemFactory, ISpinnerController spinnerController,
            IBuyStoreItemWindowController buyStoreItemWindowController, IWindowsService windowsService,
            ISkinListController skinListController, ISkinService skinService,
            IBuyQuantitativeStoreItemWindowController buyQuantitativeStoreItemWindowController,
            IConnectionManager connectionManager, IAudioController audioController, IAdsToolsController adsToolsController,
            IPoolableFactory<IRewardStoreItemView> rewardStoreItemFactory, IConfigurationService configurationService)
            : base(view, viewStack, storeService, account, storeItemFactory, spinnerController, buyStoreItemWindowController,
                windowsService, skinListController, skinService, buyQuantitativeStoreItemWindowController, connectionManager, audioController,
                adsToolsController, rewardStoreItemFactory, configurationService)
        {
            // This runs after the base constructor, so true is the value the controller holds once
            // construction finishes, whatever the base may have assigned.
            ShowItems = true;
        }
    }
}
