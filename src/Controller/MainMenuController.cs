/*
 * Drives the main menu: the horizontally scrolling list of game modes, the menu buttons, the
 * friendship notifications, and the hand-off into a game. The constructor subscribes to view,
 * connection, account and game-process events and builds one list item per configured mode.
 * ShowView and Close add and remove the per-frame scaling handler and the server-message handler
 * as a pair. Starting a mode goes through Play. Play may first reconnect to another server through
 * a chain of one-shot event handlers that carry a stored callback. It then calls
 * PlayMultiplayerMode or starts a singleplayer game, and ClearAndRelease drops the menu's stacks,
 * subscriptions and sub-controllers before the game takes over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Planet.Controller.GenderAgeSelection;
using Planet.Controller.MainMenu.SinglePlayer;
using Planet.Controller.MainMenu.Tips;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.ControlsHelp;
using Planet.Controller.Shared.Options;
using Planet.Controller.Shared.Spinner;
using Planet.Controller.Shared.Windows.DailyBonusWindow;
using Planet.Controller.Shared.Windows.ThreeButtonsDialogWindow;
using Planet.Tools;
using Planet.View;
using Planet.Controller.Friendship;
using Planet.Controller.Game;
using Planet.Controller.ProgressBar;
using Planet.Controller.Shared.TopNotification;
using Planet.Model.Options;
using Planet.Model.View.Friendship;
using Planet.Model.View.GameConfiguration;
using Planet.Model.View.Windows;
using Planet.Service.Configuration;
using Planet.Service.CrashWatcher;
using Planet.Service.Facebook;
using Planet.Service.Friendship;
using Planet.Service.Localization;
using Planet.Service.Network;
using Planet.Service.Options;
using Planet.View.Game.Shared.ListItem;
using Planet.View.MainMenu.MapSelect.MapSelectListItem;
using Planet.View.MainMenu.MainMenuView;
using Uniject;
using UnityEngine;
using Planet.Enums;
using Planet.Enums.Store;
using Planet.Enums.View;
using Planet.Enums.View.GameConfiguration;
using Planet.Enums.View.Store;
using Planet.Scripts.Enums.View;
using Planet.Service.ModalWindowsService;
using Planet.Service.Notification;
using Planet.Service.Rate;
using Planet.Tools.Extensions;
using Planet.View.MainMenu.MapSelect;
using Planet.Controller.MultipleInputWindow;
using protocol;
using Uniject.Impl;
using Planet.Service.Mail;
using Planet.Tools.NGUIExtensions;
using Uniject.Interface;
using Planet.Controller.OwnedRooms;
using OwnedRoomsController = Planet.Controller.OwnedRooms.OwnedRoomsController;
using Planet.Controller.OnlineHelp;
using Planet.Controller.Store;

namespace Planet.Controller
{
    /// <summary>
    /// Inherits view stacking and ad offsets from its base. Sub-controllers such as options, store,
    /// friendship and singleplayer are created lazily through properties, and some of them are
    /// released again in ClearAndRelease.
    /// </summary>
    internal class MainMenuController : OffsettableViewController, IMainMenuController
    {
        private readonly IAccount _account;
        private readonly IBackgroundView _backgroundView;
        private readonly IConnectionManager _connectionManager;
        private readonly ICrashWatcherService _crashWatcherService;
        private readonly IDailyBonusWindowController _dailyBonusWindowController;
        private readonly IDelayedStartLauncher _delayedStartLauncher;
        private readonly IFacebookService _facebookService;
        private readonly IFirebaseNotificationService _firebaseNotificationService;
        private readonly IFriendshipService _friendshipService;
        private readonly IGameProcessControllerManager _gameProcessControllerManager;
        private readonly ILocalizationService _localizationService;
        private readonly IGenericFactory<IMailService> _mailServiceFactory;
        private readonly IOptionsService _optionsService;
        private readonly IProcessEventService _processEventService;
        private readonly IProgressBarController _progressBarController;
        private readonly IGenericFactory<IRateService> _rateServiceFactory;
        private readonly ITopNotificationController _topNotificationController;
        private readonly IUnityEventService _unityEventService;
        private readonly IMainMenuView _view;
        private readonly IModalViewStack _modalViewStack;
        private readonly IViewControllerFactory _viewControllerFactory;
        private readonly IWindowsService _windowsService;
        /// <summary>
        /// Target mode and continuation of a server switch in progress. Null means no switch is
        /// pending. It is set in ReconnectToServer, run in ProcessUserSessionStart and cleared in
        /// UnsubscribeFromReconnectToTheOtherServerEvents.
        /// </summary>
        private Couple<GameConfigurationMode, Action> _callbackAfterReconnect;
        /// <summary>
        /// Counts ChangeEnableFPS toggles that follow each other within half a second. The sixth
        /// one in a row triggers a server-change logout.
        /// </summary>
        private int _fpsPressedCounter;
        /// <summary>
        /// Time.time of the previous FPS toggle. OptionsServiceOnChangeEnableFPS measures the
        /// half-second gap from this value.
        /// </summary>
        private float _lastTimeToAutoJumpPressed;
        private IMailService _mailService;
        /// <summary>
        /// LoginSucceededCounter as it was when the menu was shown without the nickname/gender
        /// prompt. The tutorial-finished handler reads it so that it does not lower a counter that
        /// already reached 3.
        /// </summary>
        private int _previousLoginCounter;
        private IRateService _rateService;
        private IOnlineHelpController _onlineHelpController;
        private IStoreController _storeController;
        private IOptionsController _optionsController;
        private ISpinnerController _spinnerController;
        private IControlsHelpController _controlsHelpController;
        private IFriendshipController _friendshipController;
        private IOwnedRoomsController _ownedRoomsController;
        private ITipsController _tipsController;
        /// <summary>
        /// A list item centred in the panel is drawn at MaxItemScale and items farther out shrink
        /// to MinItemScale. The 0.1 difference, multiplied by the item width, also sets how close
        /// to the centre an item must be to count as selected.
        /// </summary>
        private const float MaxItemScale = 1f;
        private const float MinItemScale = 0.9f;
        private IConfigurationService _configurationService;
        /// <summary>
        /// True until the first friend-list update has been handled. CloseToChangeServer sets it
        /// again, so the start-up friendship notification runs once per server.
        /// </summary>
        private bool _initialUpdate = true;
        /// <summary>
        /// One entry per configured mode, in configuration order. It is built once by
        /// SetConfiguration and pairs each mode with its list item.
        /// </summary>
        private List<KeyValuePair<GameConfigurationMode, IMapSelectListItem>> _items;
        /// <summary>
        /// Pixel width of one list item. SetItemsSize replaces it with the width of the last item,
        /// and the default of 100 stays only while there are no items.
        /// </summary>
        private int _itemWidth = 100;
        private IGenericFactory<IMapSelectListItem> _mapSelectListItemFactory;
        /// <summary>
        /// Starts true so that the first Update after showing lays out the item scales before the
        /// panel has moved.
        /// </summary>
        private bool _panelMoved = true;
        /// <summary>
        /// False for 300 ms after each show, so that a tap that reaches the menu during that time
        /// does not start a mode.
        /// </summary>
        private bool _processClicks;
        /// <summary>
        /// The centred mode item. It is updated by clicks and by the scaling pass, and
        /// PlaySelectedMode and the owned-rooms flow read it.
        /// </summary>
        private IMapSelectListItem _selectedItem;
        private ISingleplayerController _singleplayerController;
        /// <summary>
        /// Set when Play starts the tutorial. While it is set, MapSelectShowView keeps a
        /// non-singleplayer selection even when offline.
        /// </summary>
        private bool _tutorialStarted;


        /// <summary>
        /// Stores the services and hooks up the events. The localization list is passed to the view
        /// before the map-select part runs. Ad clicks are handled only when ads have not been
        /// removed by purchase.
        /// </summary>
        public MainMenuController(IMainMenuView view, IViewStack viewStack, IModalViewStack modalViewStack,
            IViewControllerFactory viewControllerFactory, IOptionsService optionsService,
            IWindowsService windowsService, IFriendshipService friendshipService,
            ITopNotificationController topNotificationController, IProcessEventService processEventService,
            ICrashWatcherService crashWatcherService, ILocalizationService localizationService,
            IUnityEventService unityEventService, IConnectionManager connectionManager, IFacebookService facebookService,
            IBackgroundView backgroundView, IConfigurationService configurationService,
            IAdsToolsController adsToolsController, IProgressBarController progressBarController,
            IDelayedStartLauncher delayedStartLauncher, IGenericFactory<IMapSelectListItem> mapSelectListItemFactory, IAccount account,
            IGameProcessControllerManager gameProcessControllerManager,
            IFirebaseNotificationService firebaseNotificationService, IGenericFactory<IMailService> mailServiceFactory,
            IGenericFactory<IRateService> rateServiceFactory, IDailyBonusWindowController dailyBonusWindowController) : base(viewStack, adsToolsController, view)
        {
            _viewControllerFactory = viewControllerFactory;
            _optionsService = optionsService;
            // The FPS option toggle also serves as the hidden six-tap gesture handled in
            // OptionsServiceOnChangeEnableFPS.
            _optionsService.ChangeEnableFPS += OptionsServiceOnChangeEnableFPS;
            _processEventService = processEventService;
            _view = view;
            _modalViewStack = modalViewStack;
            _view.ButtonClicked += ViewOnButtonClicked;
            _view.LocalizationChanged += ViewOnLocalizationChanged;
            _windowsService = windowsService;
            _friendshipService = friendshipService;
            _topNotificationController = topNotificationController;
            _backgroundView = backgroundView;
            _progressBarController = progressBarController;
            _delayedStartLauncher = delayedStartLauncher;
            _account = account;
            _gameProcessControllerManager = gameProcessControllerManager;
            _mailServiceFactory = mailServiceFactory;
            _rateServiceFactory = rateServiceFactory;
            _firebaseNotificationService = firebaseNotificationService;
            _dailyBonusWindowController = dailyBonusWindowController;

            _crashWatcherService = crashWatcherService;
            _localizationService = localizationService;
            _unityEventService = unityEventService;
            _facebookService = facebookService;
            // Refreshes the account info shown in the view when a session is restored. A separate
            // handler is added only during a server switch.
            processEventService.RestoreSessionSucceeded += ProcessEventServiceOnRestoreSessionSucceeded;

            _connectionManager = connectionManager;
            _connectionManager.StartSingleplayerSurvivalMode += ConnectionManagerOnStartSingleplayerSurvivalMode;
            _connectionManager.NetworkErrorHappened += OnNetworkErrorHappened;
            _connectionManager.RemainOffline += ConnectionManagerOnRemainOffline;

            _view.Initialize(_localizationService.SupportedLocalizations, Tools.Tools.GetSystemLanguage(_optionsService.Options.CurrentLanguage));

            // Without the remove-ads purchase the ad banner is shown, and clicking it opens the
            // store on the RemoveAds exchange.
            if (!account.RemoveAdsPurchased)
            {
                AdsToolsController.Clicked += AdsToolsControllerOnClicked;
                AdsToolsController.Initialize(AdsType.All);
            }

            SubscribeToFriendshipEvents();

            // Must run after the view is initialised. It assigns _configurationService before
            // building the list items, and those items read the configuration.
            MapSelectConstructor(mapSelectListItemFactory, configurationService);
            _account.Updated += AccountOnUpdated;
            _gameProcessControllerManager.GameQuit += GameProcessControllerManagerOnGameQuit;
            _gameProcessControllerManager.TutorialFinished += GameProcessControllerManagerOnTutorialFinished;
            _gameProcessControllerManager.GoToCreative += GameProcessControllerManagerOnGoToCreative;
        }

        public event Action EscapePressed;
        public event Action FBLoginPressed;
        public event Action<Gender, int> GenderAndAgeSpecified;
        public event Action<bool> LogoutPressed;
        public event Action Shown;
        /// <summary>
        /// Returns early when the view is already visible, so repeated calls do not add
        /// NotificationMessage or Update handlers a second time.
        /// </summary>
        public override void ShowView(bool nonStackable)
        {
            if (_view.IsShown)
                return;

            base.ShowView(nonStackable);
            _view.UpdateCoins(_account.Coins);

            // The menu runs at 30 frames per second. Starting a game is left to set its own rate.
            UnityEngine.Application.targetFrameRate = 30;
            SpinnerController.Close(SpinnerPriority.None);

            // After a crash, the dialog is offered only if the look radius changed between the
            // start of the session and its end. Otherwise the crash flag is simply cleared.
            if (_crashWatcherService.CrashedLastTime)
            {
                if (_crashWatcherService.StartLookRadius != _crashWatcherService.FinalLookRadius)
                {
                    _windowsService.ThreeButtonsDialogWindowController.Closed +=
                        ApplicationCrashedLastTimeDialogWindowOnClosed;
                    _windowsService.ThreeButtonsDialogWindowController.ShowApplicationCrashedLastTimeDialog(
                        _crashWatcherService.StartLookRadius, _crashWatcherService.FinalLookRadius);
                }
                else
                {
                    _crashWatcherService.ResetCrashFlag();
                }
            }

            // Removed again in Close, so server messages appear as windows only while the menu is
            // open.
            _processEventService.NotificationMessage += ProcessEventServiceOnNotificationMessage;

            ShowBackground();
            MapSelectShowView();
            OnShown();

            // A counter of 2 together with a live connection means the nickname and gender/age
            // prompt is still due. Setting the counter to 3 marks the prompt as done so it is not
            // shown again.
            if (_optionsService.Options.LoginSucceededCounter == 2 && _connectionManager.IsConnected)
            {
                _optionsService.SetLoginSucceededCounter(3);
                OptionsController.ShowAndHighlightItem(OptionsItemType.Nickname);
                _windowsService.GenderAgeSelectionWindowController.Closed += GenderAgeSelectionWindowControllerOnClosed;
                _windowsService.GenderAgeSelectionWindowController.ShowView();
            }
            else
            {
                _previousLoginCounter = _optionsService.Options.LoginSucceededCounter;
            }

            // A game process is still held when the menu returns from a game. The process is
            // released, and the ad-click and friendship handlers that ClearAndRelease removed
            // before the game started are added again.
            if (_gameProcessControllerManager.HasGameProcessController)
            {
                AdsToolsController.Initialize(AdsType.All);
                _gameProcessControllerManager.ReleaseGame();
                if (!_account.RemoveAdsPurchased)
                    AdsToolsController.Clicked += AdsToolsControllerOnClicked;
                SubscribeToFriendshipEvents();
            }
            
        }

        /// <summary>
        /// Tears the menu down before connecting to another server. It resets _initialUpdate so the
        /// first friend list from the new server triggers the start-up notification again, then
        /// restores the friendship and ad-click subscriptions that ClearAndRelease removed.
        /// </summary>
        public void CloseToChangeServer()
        {
            SLogger.Log(SLogger.LogComponents.Network, () => "MainMenuController - CloseToChangeServer");
            Close();
            ClearAndRelease();
            _initialUpdate = true;
            SubscribeToFriendshipEvents();
            AdsToolsController.Clicked += AdsToolsControllerOnClicked;
        }

        /// <summary>
        /// Closes the menu and rejoins a game the server reports the player is still in, using the
        /// last stored game type, then drops the menu's resources.
        /// </summary>
        public void ForceJoinMap(pPlayer player, List<pChunkPosition> pChunkPositions, long tick, pRoom room)
        {
            Close();
            _gameProcessControllerManager.RejoinGame(_optionsService.Options.LastGameType, 
                player, pChunkPositions, tick, room);
            SpinnerController.Close(SpinnerPriority.None);
            ClearAndRelease();
        }

        public void ShowBackground(bool state = false)
        {
            _backgroundView.Show(state);
        }

        public void ShowNicknameInputWindow()
        {
            OptionsController.Show(false, OptionsItemType.Nickname);
        }

        /// <summary>
        /// Any running game is quit before the menu is shown. A menu already shown only has its
        /// account info set again, which the Facebook button cleared.
        /// </summary>
        public void ShowViewForcibly()
        {
            if (_view.IsShown)
            {
                _view.UpdateInfo();
                return;
            }

            // Quitting first means ShowView's own check for a held game process finds nothing left
            // to release.
            _gameProcessControllerManager.QuitGame();
            ShowView();
        }

        private void AccountOnUpdated()
        {
            _view.UpdateCoins(_account.Coins);
        }

        private void AdsToolsControllerOnClicked()
        {
            // Opens the store only when CheckAndInvokeAction runs the delegate, which is what the
            // connection manager decides.
            _connectionManager.CheckAndInvokeAction(
                delegate { StoreController.Show(ClientExchangeType.RemoveAds); });
        }

        private void ApplicationCrashedLastTimeDialogWindowOnClosed(WindowButtonType windowButtonType)
        {
            // The flag is cleared and the handler detached before acting on the choice, so the
            // dialog reacts only once.
            _crashWatcherService.ResetCrashFlag();
            _windowsService.ThreeButtonsDialogWindowController.Closed -=
                ApplicationCrashedLastTimeDialogWindowOnClosed;
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    OptionsController.ShowAndHighlightItem(OptionsItemType.ViewDistance);
                    break;
                case WindowButtonType.Negative:
                    // Negative plays the last mode straight away. The update check is skipped
                    // unless the server marks the update Critical; for example, Recommended
                    // urgency then passes through Play without raising UpdateNeeded.
                    _connectionManager.GoOnline();
                    _connectionManager.CheckAndInvokeAction(
                        delegate { Play(_configurationService.LastPlayedMode, _configurationService.Server.UpdateUrgency != ClientUpdateUrgency.Critical); });
                    break;
                case WindowButtonType.Neutral:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType", windowButtonType, null);
            }
        }

        private void ConnectionManagerOnRemainOffline()
        {
            // Staying offline while on a map leaves the game running. Otherwise the menu is
            // brought back.
            if (_account.MapJoined)
                return;
            ShowViewForcibly();
        }

        private void ConnectionManagerOnStartSingleplayerSurvivalMode()
        {
            // The offline survival path opens the singleplayer window, and its Closed handler
            // decides whether a game starts.
            SingleplayerController.ShowView(GameType.SingleplayerSurvival);
            SingleplayerController.Closed += SingleplayerControllerOnClosed;
        }

        private void GameProcessControllerManagerOnGameQuit(GameType gameType)
        {
            // When a game quits, the menu is shown unless it is already visible.
            if (IsShown)
                return;
            ShowView();
        }

        private void GameProcessControllerManagerOnGoToCreative()
        {
            // Waits for the current map to be left before switching to a creative mode.
            // UnsubscribeFromReconnectToTheOtherServerEvents also removes this handler.
            _processEventService.MapLeft += ProcessEventServiceOnMapLeft;
        }

        private void GameProcessControllerManagerOnTutorialFinished()
        {
            // Counter 1 makes the first press of the Options button show the nickname and
            // gender/age prompt. A player whose counter was already 3 keeps it.
            if (_previousLoginCounter != 3) _optionsService.SetLoginSucceededCounter(1);
            _connectionManager.GoOnline();
            _gameProcessControllerManager.ReleaseGame();
            // The survival mode is played after the tutorial. If the last played mode is not
            // survival, it is reset to the first survival mode, and the method stops when the
            // configuration has none.
            if (_configurationService.LastPlayedMode.Type != GlobalGameType.Survival)
            {
                SLogger.LogError(SLogger.LogComponents.GameConfiguration,
                    "After tutorial LastPlayedMode should be GlobalGameType.Survival");
                var mode =
                    _configurationService.Configuration.Modes.FirstOrDefault(m => m.Type == GlobalGameType.Survival);
                if (mode == null)
                {
                    SLogger.LogError(SLogger.LogComponents.GameConfiguration,
                        "Can't find a mode with GlobalGameType.Survival type");
                    return;
                }
                _configurationService.SetLastPlayedMode(mode);
            }

            // skipUpdateCheck is false here, so a Recommended or Critical update still raises
            // UpdateNeeded before the game starts.
            _connectionManager.CheckAndInvokeAction(
                delegate { Play(_configurationService.LastPlayedMode, false); });
        }

        /// <summary>
        /// Detaches itself, logs the choice for analytics and passes it on through
        /// GenderAndAgeSpecified.
        /// </summary>
        private void GenderAgeSelectionWindowControllerOnClosed(int age, Gender gender)
        {
            _windowsService.GenderAgeSelectionWindowController.Closed -= GenderAgeSelectionWindowControllerOnClosed;
            AnalyticsWrapper.LogEventWithParameters("SpecifyGenderAndAge",
                new Dictionary<string, string> {{"Gender", gender.ToString()}, {"Age", age.ToString()}});
            OnGenderAndAgeSpecified(gender, age);
        }

        private void InviteFriendsWithoutFacebookDialogOnClosed(WindowButtonType windowButtonType)
        {
            // Positive in the invite-without-Facebook dialog raises LogoutPressed with
            // changeServer false. Negative and Neutral only close the dialog.
            _windowsService.DialogWindowController.Closed -= InviteFriendsWithoutFacebookDialogOnClosed;
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    OnLogoutPressed();
                    break;
                case WindowButtonType.Negative:
                case WindowButtonType.Neutral:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType");
            }
        }

        /// <summary>
        /// A network error detaches the singleplayer window's Closed handler, so a later close of
        /// that window does not start a game.
        /// </summary>
        private void OnNetworkErrorHappened()
        {
            if (_singleplayerController != null)
                _singleplayerController.Closed -= SingleplayerControllerOnClosed;
        }

        /// <summary>
        /// Every toggle of the FPS option while not on a map counts toward a gesture. For example,
        /// toggles at 0.0, 0.3, 0.6, 0.9, 1.2 and 1.5 s reach six and fire. A gap of 0.5 s or more
        /// resets the count, so the toggle after the gap counts as the first.
        /// </summary>
        private void OptionsServiceOnChangeEnableFPS()
        {
            if (_account.MapJoined)
                return;

            if (Time.time - _lastTimeToAutoJumpPressed >= 0.5f)
                _fpsPressedCounter = 0;
            _fpsPressedCounter++;
            _lastTimeToAutoJumpPressed = Time.time;
            if (_fpsPressedCounter < 6)
                return;
            // Six quick toggles raise LogoutPressed with changeServer true and turn logging on.
            // The counter restarts so the next gesture needs six toggles again.
            OnLogoutPressed(true);
            _fpsPressedCounter = 0;
            SLogger.Enabled = true;
        }

        private void ProcessEventServiceOnMapLeft(bool isRoomAccessible)
        {
            // Each MapLeft after the GoToCreative request moves on to the creative mode, and
            // GoToCreative removes this handler first.
            GoToCreative();
        }

        private void ProcessEventServiceOnNotificationMessage(string message)
        {
            _windowsService.MessageWindowController.ShowServerMessage(message);
        }

        private void ProcessEventServiceOnRestoreSessionSucceeded(pUserAccount userAccountInfo, bool isOnMap, long sessionSecret)
        {
            _view.UpdateInfo();
        }

        private void ViewOnButtonClicked(MainMenuButtonType mainMenuButtonType)
        {
            // Every menu button press is logged to analytics with its enum name before being
            // handled.
            AnalyticsWrapper.LogEventWithParameters("MainMenuView", new Dictionary<string, string> { { "button", mainMenuButtonType.ToString() } });
            switch (mainMenuButtonType)
            {
                case MainMenuButtonType.Help:
                    _backgroundView.SetFadeSpriteState(true, 0.4f);
                    OnlineHelpController.ShowView();
                    break;
                case MainMenuButtonType.Options:
                    _backgroundView.SetFadeSpriteState(true, 0.4f);
                    // Counter 1, which the tutorial-finished handler sets, shows options with the
                    // nickname highlighted and the gender/age window on top. The counter then
                    // becomes 3, so later presses open plain options.
                    if (_optionsService.Options.LoginSucceededCounter == 1)
                    {
                        _optionsService.SetLoginSucceededCounter(3);
                        OptionsController.ShowAndHighlightItem(OptionsItemType.Nickname, false);
                        _windowsService.GenderAgeSelectionWindowController.Closed +=
                            GenderAgeSelectionWindowControllerOnClosed;
                        _windowsService.GenderAgeSelectionWindowController.ShowView();
                    }
                    else
                        OptionsController.Show(false);

                    break;
                case MainMenuButtonType.LogOut:
		            // For Email and Facebook sessions, LogOut raises LogoutPressed. Any other
		            // session type opens the email login window instead, which raises
		            // LogoutPressed itself once valid input is given.
		            switch (_optionsService.Options.LastSessionType)
		            {
			            case SessionType.Email:
			            case SessionType.Facebook:
							_connectionManager.CheckAndInvokeAction(
								delegate { OnLogoutPressed();});
							break;
			            default:
				            ShowEmailLoginWindow();
				            break;
		            }
                    break;
                case MainMenuButtonType.FBLogin:
                    _connectionManager.CheckAndInvokeAction(OnFBLoginPressed);
                    break;
                case MainMenuButtonType.Invite:
                    _connectionManager.CheckAndInvokeAction(InviteUserRequest);
                    break;
                case MainMenuButtonType.Videos:
                    UnityEngine.Application.OpenURL("https://videos.example/game/home");
                    break;
                case MainMenuButtonType.Store:
                    _connectionManager.CheckAndInvokeAction(
                        delegate { StoreController.Show(StoreType.Exchange); });
                    break;
                case MainMenuButtonType.Tips:
                    TipsController.ShowView();
                    break;
                case MainMenuButtonType.ControlsHelp:
                    _backgroundView.SetFadeSpriteState(true, 0.4f);
                    ControlsHelpController.ShowView();
                    break;
                case MainMenuButtonType.ChangeServer:
                    // The banner is hidden and its offset reset before the logout with
                    // changeServer true.
                    AdsToolsController.HideBanner();
                    AdsToolsController.SetBackgroundState(0, Planet.Ads.OffsetDirection.None);
                    _connectionManager.CheckAndInvokeAction(
                        delegate { OnLogoutPressed(true); });
                    break;
                case MainMenuButtonType.Friendship:
                    _connectionManager.CheckAndInvokeAction(
                        delegate { ShowFriendshipWindow(); });
                    break;
                case MainMenuButtonType.MoreCoins:
                    _connectionManager.CheckAndInvokeAction(
                        delegate { StoreController.Show(StoreType.Purchase, null, true); });
                    break;
                case MainMenuButtonType.Bonus:
                    // The daily bonus window opens without a connection check.
                    _dailyBonusWindowController.Show(true);
                    break;
                default:
                    // An enum value with no case here throws.
                    throw new ArgumentOutOfRangeException("mainMenuButtonType");
            }
        }

        private void ViewOnLocalizationChanged(string localization)
        {
            _localizationService.ChangeLocalization(localization);
        }

        private void ClearAndRelease()
        {
            // Releases everything the menu holds before a game or a server switch. Both view
            // stacks and the background close, the friendship and ad-click handlers are removed,
            // and the options, store and singleplayer controllers are released and set to null, so
            // the next access through their properties creates new ones.
            ViewStack.Clear();
            _modalViewStack.Clear();
            _backgroundView.Close();
            UnsubscribeFromFriendshipEvents();

            AdsToolsController.Clicked -= AdsToolsControllerOnClicked;
            if (_optionsController != null)
            {
                _viewControllerFactory.Release(_optionsController);
                _optionsController = null;
            }

            if (_storeController != null)
            {
                _viewControllerFactory.Release(_storeController);
                _storeController = null;
            }

            MapSelectClearAndRelease();
        }

        private void GoToCreative()
        {
            _processEventService.MapLeft -= ProcessEventServiceOnMapLeft;
            _connectionManager.GoOnline();

            // The game configuration's Rentable type selects CreativeRentable, and otherwise
            // CreativeRenewable is used. Nothing happens if no configured mode has that type.
            var gameType = GameConfiguration.HasType(GameConfigurationType.Rentable)
                ? GlobalGameType.CreativeRentable
                : GlobalGameType.CreativeRenewable;
            var mode = _configurationService.Configuration.Modes.FirstOrDefault(m => m.Type == gameType);
            if (mode != null)
            {
                _connectionManager.CheckAndInvokeAction(
                    delegate { Play(mode, true); });
            }
        }

        private void InviteUserRequest()
        {
            // Invites go through Facebook when logged in. Otherwise a dialog is shown, and its
            // Positive button leads to logout via InviteFriendsWithoutFacebookDialogOnClosed.
            if (_facebookService.IsLoggedIn)
            {
                _facebookService.InviteFriends();
            }
            else
            {
                _windowsService.DialogWindowController.ShowInviteFriendsWithoutFacebookDialog();
                _windowsService.DialogWindowController.Closed += InviteFriendsWithoutFacebookDialogOnClosed;
            }
        }

        /// <summary>
        /// Records the mode as last played along with its game and map types. The callback runs at
        /// once if the connection already points to the mode's server. Otherwise the callback is
        /// stored and the connection is dropped, and it runs only after a login or session restore
        /// on the new server.
        /// </summary>
        private void ReconnectToServer(GameConfigurationMode mode, Action callback)
        {
            SLogger.LogToReport(SLogger.LogComponents.Network, "ReconnectToServer: " + mode);
            _configurationService.SetLastPlayedMode(mode);
            var gameTypes = mode.Type.ToGameTypeMapType();
            var gameType = gameTypes.First;
            _optionsService.SetLastGameType(gameType);
            // Creative modes also store a map type. A null map type falls back to MapType.Original
            // and is logged.
            if (gameType == GameType.Creative)
            {
                var mapType = gameTypes.Second;
                if (mapType == null)
                {
                    mapType = MapType.Original;
                    SLogger.Log(SLogger.LogComponents.GUI,
                        () => "This isn't possible ItemOnClicked {mapType == null}");
                }
                _optionsService.SetLastMapType(mapType.Value);
            }

            if (_connectionManager.CurrentAddress == mode.Server.FullAddress)
            {
                // A pending callback at this point comes from an earlier switch that never
                // completed. It and its handlers are cleared so that only the new callback runs.
                if (_callbackAfterReconnect != null)
                {
                    SLogger.LogToReport(SLogger.LogComponents.Network,
                        string.Format("_callbackAfterReconnect remained not null for mode: {0} and ConnectingToTheOtherServer: {1}",
                        _callbackAfterReconnect.First, _connectionManager.ConnectingToTheOtherServer));
                    UnsubscribeFromReconnectToTheOtherServerEvents();
                }

                callback.Invoke();
                return;
            }

            SLogger.LogToReport(SLogger.LogComponents.Network, string.Format("Reconnecting to and callback is set for mode: {0}", mode));
            // From here the flow is driven by events: Disconnected, then ConnectionSuccessful,
            // then LoginSucceeded or RestoreSessionSucceeded, and finally ProcessUserSessionStart,
            // with a spinner shown while it waits.
            _callbackAfterReconnect = new Couple<GameConfigurationMode, Action>(mode, callback);
            _optionsService.SetLastConnectionGameType(gameTypes.First);
            SpinnerController.Show(WaitingType.None, 3, SpinnerPriority.None);
            _connectionManager.ConnectingToTheOtherServer = true;
            _connectionManager.Disconnected += ConnectionManagerOnDisconnected;
            _connectionManager.Disconnect();
        }

        /// <summary>
        /// A one-shot handler for the disconnect it caused. Only after the disconnect does it
        /// listen for the reconnect outcome, so events from the old connection are not treated as
        /// the result.
        /// </summary>
        private void ConnectionManagerOnDisconnected()
        {
            _connectionManager.Disconnected -= ConnectionManagerOnDisconnected;
            _connectionManager.OfflineModeSelected += ConnectionManagerOnOfflineModeSelected;
            _connectionManager.ConnectionSuccessful += ConnectionManagerOnConnectionSuccessful;
            _connectionManager.NetworkErrorHappened += ConnectionManagerOnNetworkErrorHappened;
        }

        /// <summary>
        /// Choosing offline mode during the switch drops the pending callback, so the mode never
        /// starts.
        /// </summary>
        private void ConnectionManagerOnOfflineModeSelected()
        {
            UnsubscribeFromReconnectToTheOtherServerEvents();
        }

        /// <summary>
        /// A successful connection is not enough to play. The switch waits for the login or session
        /// restore, which the next two handlers receive.
        /// </summary>
        private void ConnectionManagerOnConnectionSuccessful(bool connectToOtherServer)
        {
            _connectionManager.ConnectionSuccessful -= ConnectionManagerOnConnectionSuccessful;
            _processEventService.LoginSucceeded += ProcessEventServiceOnLoginSucceeded;
            _processEventService.RestoreSessionSucceeded += ProcessEventServiceOnRestoreSessionSucceededAfterReconnect;
        }

        /// <summary>
        /// A network error during the switch clears the callback and all switch handlers.
        /// </summary>
        private void ConnectionManagerOnNetworkErrorHappened()
        {
            UnsubscribeFromReconnectToTheOtherServerEvents();
        }

        private void ProcessEventServiceOnLoginSucceeded(pUserAccount userAccountInfo, long tick)
        {
            ProcessUserSessionStart();
        }

        private void ProcessEventServiceOnRestoreSessionSucceededAfterReconnect(pUserAccount accountInfo, bool isOnMap, long sessionSecret)
        {
            ProcessUserSessionStart(isOnMap);
        }

        /// <summary>
        /// Runs the stored callback unless the restored session is already on a map, in which case
        /// the callback is skipped. A missing callback is logged and reported as a problem. Either
        /// way, every handler of the switch is removed afterwards.
        /// </summary>
        private void ProcessUserSessionStart(bool isOnMap = false)
        {
            if (!isOnMap)
            {
                if (_callbackAfterReconnect == null)
                {
                    SLogger.LogToReport(SLogger.LogComponents.Network, "Callback is null");
                    ProblemReportSender.SendReportAProblem("Callback is null");
                }
                else
                {
                    _callbackAfterReconnect.Second();
                    SLogger.LogToReport(SLogger.LogComponents.Network,
                        string.Format("Callback is invoked for mode: {0}", _callbackAfterReconnect.First));
                }
            }

            UnsubscribeFromReconnectToTheOtherServerEvents();
        }

        private void UnsubscribeFromReconnectToTheOtherServerEvents()
        {
            // Logs which mode's callback is dropped, or null if none was pending. Clearing is safe
            // to repeat because removing a handler that is not attached has no effect.
            SLogger.LogToReport(SLogger.LogComponents.Network, string.Format("Callback is cleared for mode: {0}",
                _callbackAfterReconnect == null ? null : (object)_callbackAfterReconnect.First));
            _callbackAfterReconnect = null;

            _connectionManager.OfflineModeSelected -= ConnectionManagerOnOfflineModeSelected;
            _connectionManager.ConnectionSuccessful -= ConnectionManagerOnConnectionSuccessful;
            _connectionManager.NetworkErrorHappened -= ConnectionManagerOnNetworkErrorHappened;
            _processEventService.LoginSucceeded -= ProcessEventServiceOnLoginSucceeded;
            _processEventService.RestoreSessionSucceeded -= ProcessEventServiceOnRestoreSessionSucceededAfterReconnect;
            // Also cancels a pending GoToCreative wait, so a server switch overrides the request
            // to go to creative after leaving the map.
            _processEventService.MapLeft -= ProcessEventServiceOnMapLeft;
        }

        /// <summary>
        /// The lazy properties that follow all create their controller through the factory on first
        /// read and reuse it afterwards. Only the options, store and singleplayer controllers are
        /// released in ClearAndRelease; the others live as long as this controller.
        /// </summary>
        private IOnlineHelpController OnlineHelpController
        {
            get { return _onlineHelpController ?? (_onlineHelpController = _viewControllerFactory.CreateOnlineHelpController()); }
        }

        private IStoreController StoreController
        {
            get { return _storeController ?? (_storeController = _viewControllerFactory.CreateStoreController()); }
        }

        private IOptionsController OptionsController
        {
            get { return _optionsController ?? (_optionsController = _viewControllerFactory.CreateOptionsController()); }
        }

        private ISpinnerController SpinnerController
        {
            get { return _spinnerController ?? (_spinnerController = _viewControllerFactory.CreateSpinnerController()); }
        }

        private IControlsHelpController ControlsHelpController
        {
            get
            {
                return _controlsHelpController ?? (_controlsHelpController = _viewControllerFactory.CreateControlsHelpController());
            }
        }

        private IFriendshipController FriendshipController
        {
            get
            {
                return _friendshipController ?? (_friendshipController = _viewControllerFactory.CreateFriendshipController());
            }
        }

        private IOwnedRoomsController OwnedRoomsController
        {
            get { return _ownedRoomsController ?? (_ownedRoomsController = _viewControllerFactory.CreateOwnedRoomsController()); }
        }

        private ITipsController TipsController
        {
            // The tips button is served by the controller from CreateComicsController.
            get { return _tipsController ?? (_tipsController = _viewControllerFactory.CreateComicsController()); }
        }

        private IRateService RateService
        {
            get { return _rateService ?? (_rateService = _rateServiceFactory.Create()); }
        }

        /// <summary>
        /// The mail service is used only for checking email addresses in the login and registration
        /// windows.
        /// </summary>
        private IMailService MailService
        {
            get { return _mailService ?? (_mailService = _mailServiceFactory.Create()); }   
        }

        protected override void OnEscapePressed()
        {
            var handler = EscapePressed;
            if (handler != null)
                handler();
        }

        private void OnGenderAndAgeSpecified(Gender gender, int age)
        {
            var handler = GenderAndAgeSpecified;
            if (handler != null)
                handler(gender, age);
        }

        /// <summary>
        /// changeServer true marks the server-change logout. The FPS gesture and the ChangeServer
        /// button send true; Email, Facebook and invite logouts send false.
        /// </summary>
        protected virtual void OnLogoutPressed(bool changeServer = false)
        {
            Action<bool> handler = LogoutPressed;
            if (handler != null) handler(changeServer);
        }

        private void OnFBLoginPressed()
        {
            var handler = FBLoginPressed;
            if (handler != null) handler();
        }

        protected virtual void OnShown()
        {
            Action handler = Shown;
            if (handler != null) handler();
        }

        /// <summary>
        /// friendId long.MinValue sends null metadata, so a click on that notification does not
        /// open the friendship window, because the click handler requires a long.
        /// showFriendshipButtonNotification also lights the badge on the friendship button.
        /// </summary>
        private void ShowTopNotification(string message, long friendId, bool nguiFont = true, bool enqueue = true, bool showFriendshipButtonNotification = false)
        {
            _topNotificationController.ShowNotification(message, TopNotificationSource.Friendship,
                friendId == long.MinValue ? null : (object)friendId, nguiFont, enqueue, true, false);
            if (showFriendshipButtonNotification)
                _view.SetFriendshipButtonNotificationState(true);
        }

        #region Friendship

        /// <summary>
        /// These handlers are added in the constructor and after a return from a game or a server
        /// switch, and removed in ClearAndRelease. That keeps friendship notifications off while a
        /// game holds the screen.
        /// </summary>
        private void SubscribeToFriendshipEvents()
        {
            _friendshipService.Chatted += FriendshipServiceOnChatted;
            _friendshipService.FriendshipCancelled += FriendshipServiceOnFriendshipCancelled;
            _friendshipService.FriendshipReplied += FriendshipServiceOnFriendshipReplied;
            _friendshipService.FriendshipRequested += FriendshipServiceOnFriendshipRequested;
            _friendshipService.FriendListUpdated += FriendshipServiceOnFriendListUpdated;
            _friendshipService.FriendUpdated += FriendshipServiceOnFriendUpdated;
            _topNotificationController.Clicked += TopNotificationControllerOnClicked;
        }

        private void UnsubscribeFromFriendshipEvents()
        {
            _friendshipService.Chatted -= FriendshipServiceOnChatted;
            _friendshipService.FriendshipCancelled -= FriendshipServiceOnFriendshipCancelled;
            _friendshipService.FriendshipReplied -= FriendshipServiceOnFriendshipReplied;
            _friendshipService.FriendshipRequested -= FriendshipServiceOnFriendshipRequested;
            _friendshipService.FriendListUpdated -= FriendshipServiceOnFriendListUpdated;
            _friendshipService.FriendUpdated -= FriendshipServiceOnFriendUpdated;
            _topNotificationController.Clicked -= TopNotificationControllerOnClicked;
        }

        /// <summary>
        /// Reads the field, not the lazy property, so this check never creates the friendship
        /// controller. A window that is not shown counts as closed.
        /// </summary>
        private bool FriendshipWindowIsShown()
        {
            return _friendshipController != null && _friendshipController.IsShown;
        }

        /// <summary>
        /// The handlers in this region return early while the friendship window is open, because
        /// the window shows the change itself.
        /// </summary>
        private void FriendshipServiceOnFriendshipRequested(pUserInfo userInfo)
        {
            if (FriendshipWindowIsShown())
                return;
            ShowTopNotification(string.Format(LangResources.Friendship.FriendshipRequested, userInfo.nickname), userInfo.id, false, showFriendshipButtonNotification: true);
        }

        private void FriendshipServiceOnFriendshipReplied(pUserInfo userInfo, bool isAccepted)
        {
            if (FriendshipWindowIsShown())
                return;
            // An accepted reply carries the user id and lights the button badge, so clicking opens
            // that friend. A denied reply has no click target.
            ShowTopNotification(string.Format(isAccepted ? LangResources.Friendship.UserAcceptedFriendship : LangResources.Friendship.UserDeniedFriendship,
                userInfo.nickname), isAccepted ? userInfo.id : long.MinValue, false, showFriendshipButtonNotification: isAccepted);
        }

        private void FriendshipServiceOnFriendshipCancelled(pUserInfo userInfo)
        {
            if (FriendshipWindowIsShown())
                return;
            ShowTopNotification(string.Format(LangResources.Friendship.FriendshipCancelled, userInfo.nickname), long.MinValue, false);
        }

        private void FriendshipServiceOnChatted(long userId, string message, bool isMine)
        {
            if (FriendshipWindowIsShown())
                return;
            // Only messages from other users are shown. A message marked as own, or from an id
            // missing in AllUsers, is logged and dropped.
            if (isMine)
            {
                SLogger.LogError(SLogger.LogComponents.Friendship, "Message can't be mine here");
                return;
            }
            UserInfo userInfo;
            if (!_friendshipService.AllUsers.TryGetValue(userId, out userInfo))
            {
                SLogger.LogError(SLogger.LogComponents.Friendship, "Can't find friend with such id");
                return;
            }
            // enqueue false, so a chat message is not queued behind other notifications.
            ShowTopNotification(string.Format("{0}: {1}", userInfo.Nickname, message), userId, false, enqueue: false, showFriendshipButtonNotification: true);
        }

        private void FriendshipServiceOnFriendListUpdated()
        {
            // Only the first friend list after start-up or after a server switch is handled here.
            if (!_initialUpdate)
                return;
            _initialUpdate = false;
            var senderId = _firebaseNotificationService.GetSenderId();
            // A sender id from a push notification opens the friendship window on that friend, if
            // the friend is known. Without one, the number of pending requests is announced; for
            // example, 3 pending users gives a notification with the count 3 that opens the first
            // of them.
            if (senderId != long.MinValue)
            {
                if (_friendshipService.AllUsers.ContainsKey(senderId))
                    FriendshipController.Show(senderId);
            }
            else
            {
                var list = _friendshipService.AllUsers.Where(t => t.Value.Status == FriendshipStatus.Pending).ToList();
                if (FriendshipWindowIsShown() || !list.Any())
                    return;
                ShowTopNotification(string.Format(LangResources.Friendship.PendingUsersNotification, list.Count),
                    list.First().Value.Id, true, showFriendshipButtonNotification: true);
            }
        }

        private void FriendshipServiceOnFriendUpdated(pUserInfo userInfo, bool notify)
        {
            if (FriendshipWindowIsShown() || !notify)
                return;
            ShowTopNotification(
                string.Format(LangResources.Friendship.FriendIsOnline, userInfo.nickname), userInfo.id, false);
        }

        private void TopNotificationControllerOnClicked(TopNotificationSource source, object metaData)
        {
            // Friendship notifications carry a boxed long user id. Any other source or metadata is
            // ignored.
            if (source == TopNotificationSource.Friendship && metaData is long)
                ShowFriendshipWindow((long) metaData);
        }

        private void ShowFriendshipWindow(long userId = long.MinValue)
        {
            FriendshipController.Show(userId);
            // Handler detaches itself on close, so each Show adds one Closed subscription.
            FriendshipController.Closed += FriendshipControllerOnClosed;
            // Opening the window clears the button badge.
            _view.SetFriendshipButtonNotificationState(false);
        }

        private void FriendshipControllerOnClosed(FriendshipAction friendshipAction, UserInfo userInfo)
        {
            FriendshipController.Closed -= FriendshipControllerOnClosed;
            // Only a Teleport action starts a game. The friend's room and mode id select the mode,
            // and the friend's room is joined.
            if (friendshipAction != FriendshipAction.Teleport)
                return;
            GameConfigurationMode mode = null;
            if (userInfo.Room != null)
            {
                // A room id of 0 is treated as invalid: it is logged, reported, and ends in the
                // UnableToTeleport notification, like a missing room or an unknown mode id.
                if (userInfo.Room.id == 0)
                {
                    var text = string.Format("userInfo.Room.id == 0; userInfo.Id: {0}", userInfo.Id);
                    SLogger.LogError(SLogger.LogComponents.OwnedRooms, text);
                    ProblemReportSender.SendReportAProblem(text);
                }
                else
                    mode = _configurationService.GetModeById(userInfo.ModeId);
            }
            if (mode == null)
            {
                ShowTopNotification(LangResources.Friendship.UnableToTeleport, long.MinValue);
                return;
            }
            _connectionManager.CheckAndInvokeAction(
                delegate { Play(mode, userInfo: userInfo); });
        }

        #endregion


        /// <summary>
        /// Filled in by the email windows just before LogoutPressed is raised. Login copies the
        /// stored nickname and keeps the password; registration takes the typed nickname.
        /// </summary>
        public string AuthNickname { get; private set; }
        public string AuthPassword { get; set; }

        /// <summary>
        /// Pre-fills the email field with the last stored address. A model passed in carries the
        /// previous input and error flags back into the window.
        /// </summary>
        private void ShowEmailLoginWindow(IMultipleInputWindowViewModel model = null)
        {
            _windowsService.MultipleInputWindowController.ShowEmailLogin(model, _optionsService.Options.UserAuthEmail);
            _windowsService.MultipleInputWindowController.Closed += EmailLoginWindowControllerOnClosed;
        }

        private void ShowEmailRegistrationWindow(IMultipleInputWindowViewModel model = null)
        {
            _windowsService.MultipleInputWindowController.ShowEmailRegistration(model);
            _windowsService.MultipleInputWindowController.Closed += EmailRegistrationWindowControllerOnClosed;
        }

        /// <summary>
        /// Detaches first because a reshow after an error adds the handler again.
        /// </summary>
        private void EmailLoginWindowControllerOnClosed(WindowButtonType windowButtonType, IMultipleInputWindowViewModel model)
        {
            _windowsService.MultipleInputWindowController.Closed -= EmailLoginWindowControllerOnClosed;
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    var email = model.FirstInputText.Trim();
                    var password = model.SecondInputText.Trim();
                    // Error flags combine. An invalid email and an empty password give First and
                    // Second together, and the window is reopened with both fields marked and the
                    // trimmed input kept.
                    var errors = MultipleInputWindowController.Errors.Ok;
                    if (!MailService.CheckEmail(email))
                        errors |= MultipleInputWindowController.Errors.First;
                    if (string.IsNullOrEmpty(password))
                        errors |= MultipleInputWindowController.Errors.Second;
					if (errors == MultipleInputWindowController.Errors.Ok)
                    {
                        // On valid input the email is saved and the credentials stored before
                        // logout is requested through CheckAndInvokeAction.
                        _optionsService.SetUserAuthEmail(email);
                        AuthNickname = _optionsService.Options.Nickname;
                        AuthPassword = password;
                        _connectionManager.CheckAndInvokeAction(()=>OnLogoutPressed());
                    }
					else
					{
                        model.Initialize(email, password, errors: errors);
						ShowEmailLoginWindow(model);
					}
                       
                    break;
		        case WindowButtonType.Neutral:
			        // Neutral switches to the registration window. Negative just refreshes the
			        // view's account info.
			        ShowEmailRegistrationWindow();
			        break;
                case WindowButtonType.Negative: 
			        _view.UpdateInfo();
                    break;
            }
        }

        private void EmailRegistrationWindowControllerOnClosed(WindowButtonType windowButtonType, IMultipleInputWindowViewModel model)
        {
            _windowsService.MultipleInputWindowController.Closed -= EmailRegistrationWindowControllerOnClosed;
            // Any button other than Positive only refreshes the view's account info.
            if (windowButtonType != WindowButtonType.Positive)
            {
                _view.UpdateInfo();
                return;
            }
            var email = model.FirstInputText.Trim();
            var nickname = model.SecondInputText.Trim();
            var errors = MultipleInputWindowController.Errors.Ok;
            if (!MailService.CheckEmail(email))
                errors |= MultipleInputWindowController.Errors.First;
            if (string.IsNullOrEmpty(nickname))
                errors |= MultipleInputWindowController.Errors.Second;
            // Valid registration stores the trimmed nickname and email, then logs out so the new
            // credentials are used. Otherwise the window is reopened with the errors marked.
            if (errors == MultipleInputWindowController.Errors.Ok)
            {
                AuthNickname = nickname;
                _optionsService.SetUserAuthEmail(email);
				_connectionManager.CheckAndInvokeAction(() => OnLogoutPressed());
            }
			else
			{
				model.Initialize(email, nickname, errors:errors);
				ShowEmailRegistrationWindow(model);
			}
        }

        #region GameStarting

        private ISingleplayerController SingleplayerController
        {
            get { return _singleplayerController ?? (_singleplayerController = _viewControllerFactory.CreateSingleplayerController()); }
        }

        public event Action<GameConfigurationMode> UpdateNeeded;

        /// <summary>
        /// Central entry for starting a mode. Update urgency None passes; Recommended passes only
        /// when skipUpdateCheck is set; anything else raises UpdateNeeded and stops. For example, a
        /// Critical update stops even with skipUpdateCheck true.
        /// </summary>
        public void Play(GameConfigurationMode mode, bool skipUpdateCheck = false, UserInfo userInfo = null)
        {
            SLogger.LogToReport(SLogger.LogComponents.GUI, string.Format("Play [mode: {0}; skipUpdateCheck {1}{2}]", mode, skipUpdateCheck,
                userInfo == null ? string.Empty : string.Format("; userId: {0}", userInfo.Id)));
            // Cleared here so a mode chosen by the player is not followed by an automatic rejoin
            // after a lost connection.
            _account.ShouldJoinMapAutomaticallyAfterConnectionLost = false;
            _tutorialStarted = false;
            if (mode.Server.UpdateUrgency != ClientUpdateUrgency.None &&
                !(mode.Server.UpdateUrgency == ClientUpdateUrgency.Recommended && skipUpdateCheck))
            {
                OnUpdateNeeded(mode);
                return;
            }

            _configurationService.SetLastPlayedMode(mode);

            var userId = long.MinValue;
            pRoom room;
            // Without a friend to join, the room comes from the mode's room id passed through the
            // Default extension. With a friend, the friend's room is used as it is.
            if (userInfo == null)
                room = new pRoom {id = mode.RoomId}.Default();
            else
            {
                userId = userInfo.Id;
                room = userInfo.Room;
            }
            var gameType = mode.Type.ToGameTypeMapType().First;
            switch (gameType)
            {
                case GameType.Survival:
                    // Survival opens the offline tutorial while it is enabled, unless the player
                    // is teleporting to a friend.
                    if (_optionsService.Options.TutorialEnabled && userId == long.MinValue)
                    {
                        _tutorialStarted = true;
                        ClearAndRelease();
                        _connectionManager.GoOffline();
                        _gameProcessControllerManager.StartSingleplayerGame(GameType.Tutorial);
                        _progressBarController.Show();
                    }
                    else
                    {
                        _connectionManager.GoOnline();
                        // Online survival reconnects to the mode's server first. After that the
                        // rate-us prompt wraps the start, and the room's game mode and server id
                        // are stamped just before PlayMultiplayerMode checks them.
                        Action playSurvival = () =>
                            _connectionManager.CheckAndInvokeAction(
                                delegate
                                {
                                    room.game_mode = pGameMode.Survival;
                                    room.server_id = mode.ServerId;
                                    PlayMultiplayerMode(mode, room, userId);
                                });
                        ReconnectToServer(mode,delegate { RateService.RateUs(playSurvival); });
                    }
                    break;
                case GameType.Creative:
                    _connectionManager.GoOnline();
                    Action playCreative = () =>
                        _connectionManager.CheckAndInvokeAction(
                            delegate
                            {
                                room.game_mode = pGameMode.Creative;
                                room.server_id = mode.ServerId;
                                PlayMultiplayerMode(mode, room, userId);
                            });
                    ReconnectToServer(mode, delegate { RateService.RateUs(playCreative); });
                    break;
                case GameType.SingleplayerSurvival:
                case GameType.SingleplayerCreative:
                    // The singleplayer window opens, and its Closed handler decides whether the
                    // game starts.
                    SingleplayerController.ShowView(gameType);
                    SingleplayerController.Closed += SingleplayerControllerOnClosed;
                    break;
                case GameType.OwnedRooms:
                    _connectionManager.GoOnline();
                    Action playOwnedRooms = () =>
                        _connectionManager.CheckAndInvokeAction(
                            delegate
                            {
                                // Without a friend, owned rooms opens the room list, and
                                // OwnedRoomsControllerOnClosed joins the chosen room. With a
                                // friend, the friend's room is joined at once. The rate-us prompt
                                // is not used here.
                                if (userId == long.MinValue)
                                {
                                    OwnedRoomsController.Show();
                                    OwnedRoomsController.Closed += OwnedRoomsControllerOnClosed;
                                }
                                else
                                    PlayMultiplayerMode(mode, room, userId);
                            });
                    ReconnectToServer(mode, delegate { playOwnedRooms(); });
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Skips the Recommended-update check. It throws if no item has been selected.
        /// </summary>
        public void PlaySelectedMode()
        {
            Play(_selectedItem.GetValue<GameConfigurationMode>(), true);
        }

        /// <summary>
        /// Undoes the two handlers ShowView adds, so the scaling pass stops while the menu is
        /// hidden.
        /// </summary>
        public override void Close(bool forcibly = false)
        {
            _unityEventService.Update -= UnityEventServiceOnUpdate;
            _processEventService.NotificationMessage -= ProcessEventServiceOnNotificationMessage;
            base.Close(forcibly);
        }

        #endregion

        #region MapSelect

        private void ConfigurationServiceOnImagesUpdated()
        {
            // Pushes each mode's current image texture to its item when the configuration reports
            // new images.
            foreach (var kvp in _items)
            {
                kvp.Value.UpdateImage(kvp.Key.Image.Texture);
            }
        }

        private void ItemOnClicked(IListItem listItem)
        {
            // Clicks in the first 300 ms after showing are ignored. A later click centres the item
            // and plays it with the update check active.
            if (!_processClicks)
                return;

            var item = (IMapSelectListItem) listItem;
            _selectedItem = item;
            _view.CenterOnChild(_selectedItem);

            Play(_selectedItem.GetValue<GameConfigurationMode>());
        }

        private void OwnedRoomsControllerOnClosed(pRoom room)
        {
            OwnedRoomsController.Closed -= OwnedRoomsControllerOnClosed;
            // A null room means the room list was closed without a choice. The selected item must
            // still be an OwnedRooms mode for the join to continue.
            if (room == null) return;
            if (_selectedItem == null)
            {
                SLogger.LogError(SLogger.LogComponents.GameConfiguration,
                    "_selectedItem == null in OwnedRoomsControllerOnClosed");
                return;
            }
            var mode = _selectedItem.GetValue<GameConfigurationMode>();
            if (mode.Type != GlobalGameType.OwnedRooms)
            {
                SLogger.LogError(SLogger.LogComponents.GameConfiguration,
                    "Selected item isn't OwnedRooms");
                return;
            }
            PlayMultiplayerMode(mode, room);
        }

        private void SingleplayerControllerOnClosed(WindowButtonType windowButtonType, GameType gameType)
        {
            // The chosen type is stored even when the window is cancelled. Positive then drops the
            // menu, goes offline and starts the stored type.
            _optionsService.SetLastGameType(gameType);
            SingleplayerController.Closed -= SingleplayerControllerOnClosed;
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    ClearAndRelease();
                    _connectionManager.GoOffline();
                    _gameProcessControllerManager.StartSingleplayerGame(_optionsService.Options.LastGameType);
                    _progressBarController.Show();
                    break;
                case WindowButtonType.Negative:
                case WindowButtonType.Neutral:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType", windowButtonType, null);
            }
        }

        /// <summary>
        /// Runs every frame while the menu is shown, but only after the panel has clipped and
        /// moved. Each item's horizontal distance from the panel centre, in NGUI pixels, sets its
        /// scale. The last item inside the window in list order becomes _selectedItem.
        /// </summary>
        private void UnityEventServiceOnUpdate()
        {
            if (!_panelMoved)
                return;
            var panelTransform = _view.List.panel.cachedTransform;
            var corners = _view.List.panel.worldCorners;
            // World corners 0 and 2 are opposite corners of the panel, so their midpoint is its
            // centre, turned into the panel's local space.
            var panelCenter = panelTransform.InverseTransformPoint((corners[2] + corners[0]) * 0.5f);
            // With the default width of 100 the window is 100 × (1 − 0.9) = 10 pixels. Items
            // farther than 10 pixels from the centre stay at the minimum scale of 0.9.
            var windowSize = _itemWidth * (MaxItemScale - MinItemScale);
            foreach (var kvp in _items)
            {
                var itemPosition = panelTransform.InverseTransformPoint(kvp.Value.GetPosition());
                var distance = (itemPosition - panelCenter).x.Abs().ToNGUIPixels();
                float scale;
                if (distance > windowSize)
                    scale = MinItemScale;
                else
                {
                    // Inside the window the scale falls linearly with distance. For example, 4
                    // pixels gives 1 − 4/100 = 0.96, and 0.3 pixels gives 0.997, which is snapped
                    // to 1.
                    scale = 1-(distance/_itemWidth);
                    if (scale > 1)
                        scale = 1;
                    else if(scale > 0.995f)
                        scale = 1;
                    _selectedItem = kvp.Value;
                }
                kvp.Value.SetLocalScale(scale);
            }
            // Clearing the flag means the pass runs again only after the next clip move.
            _panelMoved = false;
        }

        /// <summary>
        /// On a layout change the items are resized and re-chained, then the selection is centred
        /// again.
        /// </summary>
        private void ViewOnChange(int height)
        {
           SetItemsSize(height);
            _view.CenterOnChild(_selectedItem);
        }

        private void ViewOnReady()
        {
            // One-shot handler that takes the item height from the panel's view height once the
            // view is ready.
            _view.Ready -= ViewOnReady;
            SetItemsSize((int)_view.List.panel.GetViewSize().y);
        }

        private void MapSelectClearAndRelease()
        {
            // Forgets the selection, so the next MapSelectShowView picks it again from the last
            // played mode.
            if (_singleplayerController != null)
            {
                _viewControllerFactory.Release(_singleplayerController);
                _singleplayerController = null;
            }

            _selectedItem = null;
        }

        private void MapSelectConstructor(
            IGenericFactory<IMapSelectListItem> factory, IConfigurationService configurationService)
        {
            _mapSelectListItemFactory = factory;
            _view.Ready += ViewOnReady;
            _view.Change += ViewOnChange;
            _view.List.panel.onClipMove += ViewListPanelOnClipMove;
            // Assigned before SetConfiguration, which reads the configuration and the last played
            // mode through this field.
            _configurationService = configurationService;
            SetConfiguration();
            _configurationService.ImagesUpdated += ConfigurationServiceOnImagesUpdated;
        }

        private void MapSelectShowView()
        {
            _processClicks = false;
            // Re-enables clicks after 1000 × 0.3 = 300 ms, matching the _processClicks guard in
            // ItemOnClicked.
            _delayedStartLauncher.PerformAction(delegate { _processClicks = true; },
                (long)(1000.0 * 0.3f), true);
            _unityEventService.Update += UnityEventServiceOnUpdate;
            foreach (var kvp in _items)
            {
                kvp.Value.SetLocalScale(MinItemScale);
            }
            // With no current selection, the item of the last played mode is chosen, or the first
            // item. When offline, a multiplayer choice is swapped for the singleplayer survival
            // item, or the first item, unless the tutorial was just started.
            if (_selectedItem == null)
            {
                _selectedItem = _items.FirstOrDefault(i => i.Key.Id == _configurationService.LastPlayedMode.Id).Value
                                ??
                                _items[0].Value;
                if (!_connectionManager.IsConnected && !_selectedItem.GetValue<GameConfigurationMode>().IsSingleplayer && !_tutorialStarted)
                {
                    _selectedItem = _items.FirstOrDefault(i => i.Key.Type == GlobalGameType.SingleplayerSurvival).Value
                                    ?? _items.First().Value;   
                }
                if (_selectedItem == null)
                    return;
            }
            _selectedItem.SetLocalScale(1);
            // The local copy fixes which item is centred, even if _selectedItem changes before the
            // delayed action runs.
            var selected = _selectedItem;
            _delayedStartLauncher.PerformAction(delegate
            {
                _view.CenterOnChild(selected);
            }, 1);
        }

        private void OnUpdateNeeded(GameConfigurationMode mode)
        {
            Action<GameConfigurationMode> handler = UpdateNeeded;
            if (handler != null) handler(mode);
        }

        /// <summary>
        /// Runs several checks before a multiplayer game starts, and each failing check logs,
        /// reports and returns. The connection must be on the mode's server. An owned-rooms join
        /// must not target a room that a configured mode uses. A survival or creative join must
        /// target a configured room of the same type.
        /// </summary>
        private void PlayMultiplayerMode(GameConfigurationMode mode, pRoom room, long userId = long.MinValue)
        {
            SLogger.LogToReport(SLogger.LogComponents.GameConfiguration,
                string.Format("PlayMultiplayerMode: {0}; room.game_mode: {1}; room.id: {2}; userId: {3}", mode, room.game_mode, room.id, userId));
            if (_connectionManager.CurrentAddress != mode.Server.FullAddress)
            {
                SLogger.LogError(
                    string.Format("connectionManager.CurrentAddress ({0}) != mode.Server.FullAddress ({1}); _configurationService.Server {2}",
                    _connectionManager.CurrentAddress, mode.Server.FullAddress, _configurationService.Server));
                ProblemReportSender.SendReportAProblem("PlayMultiplayerMode with connectionManager.CurrentAddress != mode.Server.FullAddress");
                return;
            }
            if (mode.Type == GlobalGameType.OwnedRooms)
            {
                var filteredModes = _configurationService.Configuration.Modes.Where(m => m.RoomId == room.id).ToList();
                if (filteredModes.Count > 0)
                {
                    SLogger.LogError(SLogger.LogComponents.OwnedRooms,
                        string.Format("Trying to join a room in OwnedRooms mode with id: {0}\r\n{1}",
                                      room.id, filteredModes.Aggregate(string.Empty, (current, gameConfigurationMode) => current + gameConfigurationMode + " || ")));
                    ProblemReportSender.SendReportAProblem(
                        string.Format("Trying to join a room in OwnedRooms mode with id: {0}", room.id));
                    return;
                }
            }
            if (mode.Type == GlobalGameType.CreativeRenewable || mode.Type == GlobalGameType.CreativeRentable || mode.Type == GlobalGameType.Survival)
            {
                var filteredModes =
                    _configurationService.Configuration.Modes.Where(m => m.RoomId == room.id && m.Type == mode.Type).ToList();
                if (filteredModes.Count == 0)
                {
                    var text = string.Format("Trying to join a room in non-OwnedRooms mode with id: {0}", room.id);
                    SLogger.LogError(SLogger.LogComponents.OwnedRooms, text);
                    ProblemReportSender.SendReportAProblem(text);
                    return;
                }
            }
            // If the room belongs to a different server, the first mode of that server replaces
            // the given mode. The method reconnects and calls itself again after login. With no
            // mode for that server it shows EnterRoomFailed.
            if (room.server_id != mode.ServerId)
            {
                SLogger.LogError(SLogger.LogComponents.GameConfiguration, string.Format("room.server_id {0} != mode.ServerId {1}", room.server_id, mode));
                ProblemReportSender.SendReportAProblem("room.server_id != mode.ServerId");
                mode = _configurationService.GetModesByServerId(room.server_id).FirstOrDefault();
                if (mode == null)
                {
                    SLogger.LogError(SLogger.LogComponents.GameConfiguration, string.Format("Can't find a mode with serverId: {0} from pRoom.server_id", room.server_id));
                    ProblemReportSender.SendReportAProblem("Can't find a mode with serverId from pRoom.server_id");
                    ShowTopNotification(LangResources.Errors.EnterRoomFailed, long.MinValue);
                    return;
                }
                ReconnectToServer(mode, delegate
                {
                    PlayMultiplayerMode(mode, room, userId);
                });
                return;
            }

            // Every check has passed: the menu releases its resources and the game starts with the
            // progress bar shown.
            ClearAndRelease();
            _gameProcessControllerManager.StartMultiplayerGame(mode, room, userId);
            _progressBarController.Show();
        }

        private void SetConfiguration()
        {
            var configuration = _configurationService.Configuration;
            // Builds the list once. Later calls return without reading the configuration again.
            if (_items != null)
                return;
            // Unread friendship messages produce a notification at start-up that lights the
            // friendship button badge.
            if (_friendshipService.HasAnyUnreadMessages)
                ShowTopNotification(LangResources.Friendship.UnreadMessages, long.MinValue,
                    showFriendshipButtonNotification: true);
            var itemsTransform = new UnityTransform(_view.Items.gameObject);
            _items = new List<KeyValuePair<GameConfigurationMode, IMapSelectListItem>>(configuration.Modes.Count);
            IMapSelectListItem previousItem = null;
            foreach (var mode in configuration.Modes)
            {
                var item = _mapSelectListItemFactory.Create();
                item.Initialize(itemsTransform, mode, _view.List);
                // Each item is placed to the right of the previous one, with the first placed from
                // a null anchor, so the list follows configuration order. The view is then given
                // the item count and the last played mode's index.
                item.SetAfter(SetAfterDirection.Right, previousItem, item.Width);
                item.Clicked += ItemOnClicked;
                _items.Add(new KeyValuePair<GameConfigurationMode, IMapSelectListItem>(mode, item));
                previousItem = item;
                item.SetLocalScale(MinItemScale);
            }
            _view.Initialize(configuration.Modes.Count, _configurationService.LastPlayedMode.Index);
        }

        /// <summary>
        /// Sets every item to the given height, moves it down by half that height and re-chains the
        /// items left to right. The last item's width becomes the reference width for the scaling
        /// pass.
        /// </summary>
        private void SetItemsSize(int height)
        {
            IMapSelectListItem last = null;
            foreach (var kvp in _items)
            {
                IMapSelectListItem item = kvp.Value;
                item.SetHeight(height);
                item.SetLocalPosition(0, -item.Height * 0.5f);
                item.SetAfter(SetAfterDirection.Right, last, item.Width);
                last = item;
            }
            if (last != null)
                _itemWidth = last.Width;
        }

        /// <summary>
        /// Marks the panel as moved, so the next Update recomputes the item scales.
        /// </summary>
        private void ViewListPanelOnClipMove(UIPanel panel)
        {
            _panelMoved = true;
        }

        #endregion
    }
}
