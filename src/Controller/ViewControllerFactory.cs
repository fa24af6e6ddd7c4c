/*
 * Hands out UI controllers by resolving each requested interface from the Ninject kernel held by
 * the Factory base class. Every Create method is a single Kernel.Get call. As a result, which
 * concrete class is built, how it is built and whether a fresh or shared instance comes back all
 * follow from the kernel's bindings. Three methods take a string that is passed as the Ninject
 * binding name, so one interface can map to several implementations keyed by game or list type.
 * Callers work through IViewControllerFactory and need no access to the kernel.
 */
using Uniject;
using Ninject;
using Planet.Controller;
using Planet.Controller.MainMenu.Tips;
using Planet.Controller.Store;
using Planet.Controller.Store.SkinList;
using Planet.Controller.GenderAgeSelection;
using Planet.Controller.Game.Windows.ListWindows.PlayersList;
using Planet.Controller.Game.Windows.MapWindow;
using Planet.Controller.Friendship;
using Planet.Controller.Game.Windows.UserInfoWindow;
using Planet.Controller.Shared.Windows.ChatInputWindow;
using Planet.Controller.Game.HUD.MediaShare;
using Planet.Controller.Shared.ControlsHelp;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Controller.Game.HUD.Nickname;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Controller.Shared.Windows.ScreenshotWindow;
using Planet.Controller.Shared.Windows.SliderWindow;
using Planet.Controller.Shared.Windows.ReportProblemWindow;
using Planet.Controller.Shared.Windows.RateUsWindow;
using Planet.Controller.Shared.Spinner;
using Planet.Controller.Shared.Windows.MessageWindow;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Windows.DialogCheckboxWindow;
using Planet.Controller.Shared.Windows.ThreeButtonsDialogWindow;
using Planet.Controller.Shared.Windows.ThreeButtonsCheckboxDialogWindow;
using Planet.Controller.OnlineHelp;
using Planet.Controller.OwnedRooms;
using Planet.Controller.Game.RentChunk;
using Planet.Controller.Game.Windows.ListWindows.RentedChunksListWindow;
using Planet.Controller.Shared.Options;
using Planet.Controller.Game.Survival;
using Planet.Controller.MainMenu.SinglePlayer;
using Planet.Controller.MainMenu.UpdateWindow;
using Planet.Controller.Game.HUD.FPS;
using Planet.Controller.Game.HUD.FilterChatWindow;
using Planet.Controller.MultipleInputWindow;

namespace Planet.Controller {
	/// <summary>
	/// The kernel passed in goes to Factory and is reached afterwards through its Kernel member.
	/// This class keeps no state of its own, so its methods can be called in any order.
	/// </summary>
	class ViewControllerFactory : Factory, IViewControllerFactory {
		public ViewControllerFactory (IKernel kernel) : base (kernel) {
		}

		/// <summary>
		/// Like every method here, if no binding can satisfy the interface, Ninject's Get throws an
		/// activation exception instead of returning null.
		/// </summary>
		public IAdsToolsController CreateAdsToolsController ()
		{
			return Kernel.Get<IAdsToolsController> ();
		}

		public IBackgroundBlockController CreateBackgroundBlockController()
		{
			return Kernel.Get<IBackgroundBlockController>();
		}

		public IBadReviewInputWindowController CreateBadReviewInputWindowController()
		{
			return Kernel.Get<IBadReviewInputWindowController>();
		}

		public IChatInputWindowController CreateChatInputWindowController()
		{
			return Kernel.Get<IChatInputWindowController>();
		}
			
		/// <summary>
		/// Resolves ITipsController even though the method is named for comics, so callers get
		/// whatever the tips binding supplies.
		/// </summary>
		public ITipsController CreateComicsController ()
		{
			return Kernel.Get<ITipsController> ();
		}

		public IControlsHelpController CreateControlsHelpController()
		{
			return Kernel.Get<IControlsHelpController>();
		}

		public IDialogCheckboxWindowController CreateDialogCheckboxWindowController ()
		{
			return Kernel.Get<IDialogCheckboxWindowController> ();
		}

		public IDialogWindowController CreateDialogWindowController()
		{
			return Kernel.Get<IDialogWindowController> ();
		}

		public IDieWindowController CreateDieWindowController()
		{
			return Kernel.Get<IDieWindowController>();
		}

		public IFilterChatWindowController CreateFilterChatWindowController()
		{
			return Kernel.Get<IFilterChatWindowController>();
		}

		public IFPSController CreateFPSController()
		{
			return Kernel.Get<IFPSController>();
		}

		public IFriendshipController CreateFriendshipController ()
		{
			return Kernel.Get<IFriendshipController> ();
		}
			
		public IOwnedRoomsController CreateOwnedRoomsController ()
		{
			return Kernel.Get<IOwnedRoomsController> ();
		}

		public IGoodReviewDialogWindowController CreateGoodReviewDialogWindowController()
		{
			return Kernel.Get<IGoodReviewDialogWindowController>();
		}

		public IFancyMessageWindowController CreateFancyMessageWindowController()
		{
			return Kernel.Get<IFancyMessageWindowController>();
		}

		public IInputWindowController CreateInputWindowController()
		{
			return Kernel.Get<IInputWindowController>();
		}

		/// <summary>
		/// Resolves IMapWindowController; the ViewController wording in the method name has no
		/// effect on what is resolved.
		/// </summary>
		public IMapWindowController CreateMapViewController()
		{
			return Kernel.Get<IMapWindowController>();
		}

		public IMediaShareController CreateMediaShareController()
		{
			return Kernel.Get<IMediaShareController>();
		}

		public IMessageWindowController CreateMessageWindowController()
		{
			return Kernel.Get<IMessageWindowController>();
		}

		public IMultipleInputWindowController CreateMultipleInputWindowController()
		{
			return Kernel.Get<IMultipleInputWindowController>();
		}

		public INicknameController CreateNicknameController()
		{
			return Kernel.Get<INicknameController>();
		}

		public IOnlineHelpController CreateOnlineHelpController()
		{
			return Kernel.Get<IOnlineHelpController>();
		}

		/// <summary>
		/// gameType is used as a Ninject binding name, which picks the implementation registered
		/// under that name. When it is omitted, null is passed as the name, and the kernel decides
		/// which binding matches.
		/// </summary>
		public IOptionsController CreateOptionsController (string gameType=null)
		{
			return Kernel.Get<IOptionsController> (gameType);
		}

		/// <summary>
		/// type works like gameType in CreateOptionsController but has no default, so each caller
		/// must name the list binding it wants.
		/// </summary>
		public IPlayersListWindowController CreatePlayersListViewController(string type)
		{
			return Kernel.Get<IPlayersListWindowController>(type);
		}

		public IRateUsWindowController CreateRateUsWindowController()
		{
			return Kernel.Get<IRateUsWindowController>();
		}

		public IRentChunkWindowController CreateRentChunkController()
		{
			return Kernel.Get<IRentChunkWindowController>();
		}

		public IRentedChunksListWindowController CreateRentedChunksListWindowController()
		{
			return Kernel.Get<IRentedChunksListWindowController>();
		}

		public IReportProblemWindowController CreateReportProblemWindowController()
		{
			return Kernel.Get<IReportProblemWindowController>();
		}

		public IScreenshotWindowController CreateScreenshotWindowController()
		{
			return Kernel.Get<IScreenshotWindowController>();
		}

		public ISingleplayerController CreateSingleplayerController()
		{
			return Kernel.Get<ISingleplayerController>();
		}
			
		public ISkinListController CreateSkinListController()
		{
			return Kernel.Get<ISkinListController>();
		}
			
		public ISliderWindowController CreateSliderWindowController()
		{
			return Kernel.Get<ISliderWindowController>();
		}

		/// <summary>
		/// Each call goes back to the kernel, so two calls return the same object only if the
		/// binding is scoped that way.
		/// </summary>
		public ISpinnerController CreateSpinnerController()
		{
			return Kernel.Get<ISpinnerController> ();
		}

		/// <summary>
		/// Same named lookup as CreateOptionsController, with gameType again defaulting to null.
		/// </summary>
		public IStoreController CreateStoreController (string gameType=null)
		{
			return Kernel.Get<IStoreController> (gameType);
		}

		public IThreeButtonsCheckboxDialogWindowController CreateThreeButtonsCheckboxDialogWindowController()
		{
			return Kernel.Get<IThreeButtonsCheckboxDialogWindowController>();
		}

		public IThreeButtonsDialogWindowController CreateThreeButtonsDialogWindowController()
		{
			return Kernel.Get<IThreeButtonsDialogWindowController>();
		}

		public IGenderAgeSelectionWindowController CreateGenderAgeSelectionWindowController ()
		{
			return Kernel.Get<IGenderAgeSelectionWindowController> ();
		}

		public IUpdateWindowController CreateUpdateWindowController()
		{
			return Kernel.Get<IUpdateWindowController> ();
		}

		/// <summary>
		/// Unlike the options and store methods, gameType has no default here, so callers must
		/// always supply a binding name.
		/// </summary>
		public IUserInfoWindowController CreateUserInfoWindowController(string gameType)
		{
			return Kernel.Get<IUserInfoWindowController>(gameType);
		}
	}
}
