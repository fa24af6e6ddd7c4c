/*
 * Options screen controller for survival mode. It reuses the shared options behaviour from its
 * base class, hides the view's chunk rent group as soon as it is built, and supplies a store
 * controller that is tied to the survival game type.
 */
using Planet.Service.ModalWindowsService;
using Planet.View;
using Planet.View.Shared.Options;
using Planet.Service.Options;
using Planet.Service.Tools;
using Planet.Controller.Store;
using Planet.Enums;
using Planet.Service.Mail;
using Planet.Service.Friendship;
using Planet.Service.Network;
using Planet.Controller.Audio;
using Planet.Controller.Shared.AdsTools;

namespace Planet.Controller.Shared.Options
{
    class SurvivalOptionsController: OptionsController
    {
        public SurvivalOptionsController(IViewStack viewStack, IOptionsView view, IWindowsService windowsService, 
            IOptionsService optionsService, IToolsService toolsService, IViewControllerFactory viewControllerFactory,
            IAudioController audioController, IAdsToolsController adsToolsController, IMailService mailService, IFriendshipService friendshipService,
            IConnectionManager connectionManager)
            : base(viewStack, view, windowsService, optionsService, toolsService, viewControllerFactory, audioController, adsToolsController, mailService, friendshipService, connectionManager)
        {
            // The chunk rent group is turned off once in the constructor and is never turned back
            // on in this class.
            view.SetChunkRentGroupState(false);
        }

        /// <summary>
        /// The store controller is created through the factory on first access and cached in the
        /// base class's backing field, so later reads return the same instance.
        /// </summary>
        protected override IStoreController StoreController
        {
            get { return StoreControllerBackingField ?? (StoreControllerBackingField = ViewControllerFactory.CreateStoreController(GameType.Survival.ToString())); }
        }
    }
}
