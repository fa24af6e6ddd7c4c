namespace Planet.Controller.Shared.Options
{
    using Uniject.Interface;

    using Planet.Controller.Audio;
    using Planet.Controller.Store;
    using Planet.Controller.Shared.AdsTools;
    using Planet.Enums;
    using Planet.Service.AdsConfig;
    using Planet.Service.Configuration;
    using Planet.Service.LocalNotification;
    using Planet.Service.ModalWindowsService;
    using Planet.Service.Options;
    using Planet.Service.Tools;
    using Planet.Service.Store;
    using Planet.Service.Mail;
    using Planet.Service.Friendship;
    using Planet.View;
    using Planet.View.Shared.Options;
    using Planet.Service.Network;

    /// <summary>
    /// Options screen for creative games: the tutorial toggle is turned off, and the chunk rent
    /// group is shown only when the map is rentable.
    /// </summary>
    internal class CreativeOptionsController : OptionsController
    {
        public CreativeOptionsController(
            IViewStack viewStack,
            IOptionsView view,
            IWindowsService windowsService,
            IOptionsService optionsService,
            IToolsService toolsService,
            IViewControllerFactory viewControllerFactory,
            IAudioController audioController,
            IAdsToolsController adsToolsController,
            IMailService mailService,
            IFriendshipService friendshipService,
            IConnectionManager connectionManager)
            : base(viewStack, view, windowsService, optionsService, toolsService, viewControllerFactory, audioController,
                adsToolsController, mailService, friendshipService, connectionManager)
        {
            // The tutorial switch is always disabled in creative mode.
            view.SetEnableTutorialState(false);
            view.SetChunkRentGroupState(toolsService.SetupProtocolSettings.IsMapRentable);
        }

        /// <summary>
        /// The store controller is created on first use, for the Creative game type, and the same
        /// instance is reused after that.
        /// </summary>
        protected override IStoreController StoreController
        {
            get
            {
                return StoreControllerBackingField ??
                       (StoreControllerBackingField = ViewControllerFactory.CreateStoreController(GameType.Creative.ToString()));
            }
        }
    }
}
