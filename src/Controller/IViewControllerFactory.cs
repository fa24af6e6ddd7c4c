/*
 * Declares one creation method per window, dialog and HUD controller the game opens, each
 * returning that controller's interface, and a single Release that takes any of them back as an
 * IReleasable. Most creators take no arguments; the options, store, players list and user info
 * creators take a string naming a game type or list type.
 */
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
using Uniject.Interface;

namespace Planet.Controller
{
    /// <summary>
    /// Hands out window and HUD controllers and releases them.
    /// </summary>
    public interface IViewControllerFactory
    {
        /// <summary>
        /// Returns the ads tools controller under its interface, like every creator here, so
        /// callers depend only on the interface.
        /// </summary>
        IAdsToolsController CreateAdsToolsController();

        IBackgroundBlockController CreateBackgroundBlockController();

        IBadReviewInputWindowController CreateBadReviewInputWindowController();

        IChatInputWindowController CreateChatInputWindowController();

        /// <summary>
        /// The method name says comics but it returns ITipsController, the controller of the main
        /// menu tips slides.
        /// </summary>
        ITipsController CreateComicsController();

        IControlsHelpController CreateControlsHelpController();

        IDialogCheckboxWindowController CreateDialogCheckboxWindowController();

        IDialogWindowController CreateDialogWindowController();

        IFancyMessageWindowController CreateFancyMessageWindowController();

        IFilterChatWindowController CreateFilterChatWindowController();

        IFPSController CreateFPSController();

        IFriendshipController CreateFriendshipController();

        IGenderAgeSelectionWindowController CreateGenderAgeSelectionWindowController();

        IGoodReviewDialogWindowController CreateGoodReviewDialogWindowController();

        IInputWindowController CreateInputWindowController();

        /// <summary>
        /// Named for a map view but returns IMapWindowController, the map window's controller
        /// interface.
        /// </summary>
        IMapWindowController CreateMapViewController();

        IMediaShareController CreateMediaShareController();

        IMessageWindowController CreateMessageWindowController();

        IMultipleInputWindowController CreateMultipleInputWindowController();

        IOnlineHelpController CreateOnlineHelpController();

        /// <summary>
        /// gameType defaults to null, so callers outside a game can omit it; the store creator
        /// takes the same optional argument.
        /// </summary>
        IOptionsController CreateOptionsController(string gameType = null);

        IOwnedRoomsController CreateOwnedRoomsController();

        /// <summary>
        /// The type string is required here and has no default.
        /// </summary>
        IPlayersListWindowController CreatePlayersListViewController(string type);

        IRateUsWindowController CreateRateUsWindowController();

        IRentChunkWindowController CreateRentChunkController();

        IRentedChunksListWindowController CreateRentedChunksListWindowController();

        IReportProblemWindowController CreateReportProblemWindowController();

        IScreenshotWindowController CreateScreenshotWindowController();

        ISingleplayerController CreateSingleplayerController();

        ISkinListController CreateSkinListController();

        ISliderWindowController CreateSliderWindowController();

        /// <summary>
        /// The spinner controller comes from here too, the same ISpinnerController type the game
        /// process controllers take in their constructors.
        /// </summary>
        ISpinnerController CreateSpinnerController();

        IStoreController CreateStoreController(string gameType = null);

        IThreeButtonsCheckboxDialogWindowController CreateThreeButtonsCheckboxDialogWindowController();

        IThreeButtonsDialogWindowController CreateThreeButtonsDialogWindowController();

        IUpdateWindowController CreateUpdateWindowController();

        /// <summary>
        /// Unlike the options and store creators, gameType has no default here, so every caller
        /// must pass one.
        /// </summary>
        IUserInfoWindowController CreateUserInfoWindowController(string gameType);

        /// <summary>
        /// Release takes the base IReleasable, so this one method takes back any created
        /// controller, since IViewController extends IReleasable.
        /// </summary>
        void Release(IReleasable releasable);
    }
}
