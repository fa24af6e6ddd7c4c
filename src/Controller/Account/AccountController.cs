/*
 * Drives the client's account lifecycle: guest, email and Facebook registration and login, session
 * restore after a reconnect, logout, server change, and the dialogs shown when any of these fail.
 * The constructor subscribes to events from the main menu, the action and event processing
 * services and the connection manager, and nearly all logic runs in those handlers. Each handler
 * sends a request through _processActionService and reacts to the reply event that comes back
 * later. Persisted options, chiefly LastSessionType and the auth id and key, choose which login
 * path runs, and ResetSessionInfo wipes them to force a fresh guest registration. Flags such as
 * _needLoginWithFacebook, _reloginWithFacebook and _changeServer carry intent from a request to
 * its reply, so they must be set before the request is sent.
 */
#region Usings

using System;
using System.Collections.Generic;
using Planet.Ads;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Spinner;
using Planet.Controller.Shared.TopNotification;
using Planet.Controller.Shared.Windows.DailyBonusWindow;
using Planet.Controller.Shared.Windows.MessageWindow;
using Planet.Controller.Shared.Windows.ReportProblemWindow;
using Planet.Controller.Store.SkinList;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Options;
using Planet.Model.Store;
using Planet.Model.View.GameConfiguration;
using Planet.Service.Configuration;
using Planet.Service.CrashWatcher;
using Planet.Service.Facebook;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.Notification;
using Planet.Service.Options;
using Planet.Service.Skin;
using Planet.Service.Store;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.View;
using Planet.View.AccountView;
using protocol;
using Uniject;
using UnityEngine;

#endregion

namespace Planet.Controller.Account
{
    using NotificationService = Planet.NotificationService.NotificationService;

    /// <summary>
    /// Controller for the account screen. Window Closed handlers are added right around each Show
    /// call and removed again inside the handler itself, so each subscription reacts to one close
    /// only; adding one without its matching removal would make later closes run it again.
    /// </summary>
    internal class AccountController : InteractableViewController, IAccountController
    {
        /// <summary>
        /// Fixed local notification ids. Each schedule first cancels by the same id, so a new bonus
        /// or come-back notification replaces the earlier one instead of stacking a second one.
        /// </summary>
        private const int BonusNotificationDefaultId = 123;
        private const int ComeBackNotificationDefaultId = 124;
        /// <summary>
        /// Lower bound on _account.BonusTimeLeft for scheduling a bonus notification. BonusTimeLeft
        /// is passed to SendNotification as a delay that the log calls milliseconds, so a bonus
        /// less than ten seconds away gets no notification.
        /// </summary>
        private const int MinBonusNotificationInterval = 10000;

        private readonly IAccount _account;
        private readonly IAdsManager _adsManager;
        private readonly IDelayedStartLauncher _delayedStartLauncher;
        private readonly IBackgroundView _backgroundView;
        private readonly IFacebookService _facebookService;
        private readonly IModalViewStack _modalViewStack;
        private readonly IOptionsService _optionsService;
        private readonly IProcessActionService _processActionService;
        private readonly IProcessEventService _processEventService;
        private readonly IConnectionManager _connectionManager;
        private readonly ISpinnerController _spinnerController;
        private readonly IConfigurationService _configurationService;
        private readonly IGenericFactory<IStoreService> _storeServiceFactory;
        private readonly IViewControllerFactory _viewControllerFactory;
        private readonly IToolsService _toolsService;
        private readonly IViewStack _viewStack;
        private readonly IWindowsService _windowsService;
        private readonly ITopNotificationController _topNotificationController;
        private readonly ISkinService _skinService;
        private readonly IMessageWindowController _messageWindowController;
        private readonly IDailyBonusWindowController _dailyBonusWindowController;

        /// <summary>
        /// Starts true and is set false on the Facebook and email login paths.
        /// DialogWindowControllerOnClosed reads it to decide whether to also log out of Facebook.
        /// </summary>
        private bool _isGuest = true;
        /// <summary>
        /// Set when the main menu asks for a Facebook login. ProcessEventServiceOnLogoutSucceeded
        /// reads it on the Guest or None session path to start a Facebook login instead of an email
        /// registration, and clears it when that handler runs to its end.
        /// </summary>
        private bool _needLoginWithFacebook;
        /// <summary>
        /// Set by OnFacebookLoginSucceeded when Facebook logs in during a guest session. The next
        /// MainMenuControllerOnShown then logs out, and the logout reply goes straight to Facebook
        /// registration. ClearStacks and ProcessConnectionSuccessful reset it.
        /// </summary>
        private bool _reloginWithFacebook;
        /// <summary>
        /// While true, a nickname-corrected notice waits in _correctedNicknameValues and is shown
        /// only once the skin list closes.
        /// </summary>
        private bool _showSkinList;
        /// <summary>
        /// Pending old and new nickname pair, or null when no notice is waiting.
        /// ShowNicknameCorrectedDialog consumes it and sets it back to null.
        /// </summary>
        private Couple<string, string> _correctedNicknameValues;
        private readonly IMainMenuController _mainMenuController;
        private readonly IFirebaseNotificationService _firebaseNotificationService;
        private ISkinListController _skinListController;
        private IStoreService _storeService;
        private readonly ICrashWatcherService _crashWatcherService;
        /// <summary>
        /// Remembers the argument of the last logout request, so the logout reply can branch into
        /// the server-change path instead of logging in again.
        /// </summary>
        private bool _changeServer;
        private IReportProblemWindowController _reportProblemWindowController;
        /// <summary>
        /// Last room received from RoomUpdated. It is handed to ForceJoinMap when a restored
        /// session rejoins its map.
        /// </summary>
        private pRoom _room;

        /// <summary>
        /// Events raised toward the owner of this controller. Each raiser checks for a null
        /// invocation list first, so raising with no subscribers does nothing.
        /// </summary>
        public event Action EscapePressed;
        public event Action LoginFailed;
        public event Action RemoteLogout;
        public event Action RestoreSessionFailed;
        public event Action QuitGame;
        public event Action ChangeServer;

        /// <summary>
        /// Stores every dependency and wires all event handlers. The main menu, the process
        /// services, the view and the connection manager all report back through the handlers
        /// subscribed here.
        /// </summary>
        public AccountController(
            IAccountView view, IViewStack viewStack, IModalViewStack modalViewStack, IProcessActionService processActionService,
            IProcessEventService processEventService, IConnectionManager connectionManager, IOptionsService optionsService,
            IAccount account, ISpinnerController spinnerController, IConfigurationService configurationService,
            IViewControllerFactory viewControllerFactory, IToolsService toolsService, IWindowsService windowsService,
            IFacebookService facebookService, IDelayedStartLauncher delayedStartLauncher,
            IGenericFactory<IStoreService> storeServiceFactory, IBackgroundView backgroundView, IAdsToolsController adsToolsController,
            ICrashWatcherService crashWatcherService, ITopNotificationController topNotificationController, IAdsManager adsManager, 
            IMainMenuController mainMenuController, IFirebaseNotificationService firebaseNotificationService, ISkinService skinService,
            IDailyBonusWindowController dailyBonusWindowController, IMessageWindowController messageWindowController)
            : base(viewStack, adsToolsController, view)
        {
            _viewStack = viewStack;
            _optionsService = optionsService;
            _account = account;
            _spinnerController = spinnerController;
            _configurationService = configurationService;
            _viewControllerFactory = viewControllerFactory;
            _toolsService = toolsService;
            _windowsService = windowsService;
            _facebookService = facebookService;
            _delayedStartLauncher = delayedStartLauncher;
            _storeServiceFactory = storeServiceFactory;
            _backgroundView = backgroundView;
            _modalViewStack = modalViewStack;
            _processEventService = processEventService;
            _connectionManager = connectionManager;
            _crashWatcherService = crashWatcherService;
            _topNotificationController = topNotificationController;
            _adsManager = adsManager;
            _mainMenuController = mainMenuController;
            _firebaseNotificationService = firebaseNotificationService;
            // Main menu requests such as logout, Facebook login, update checks and profile data
            // enter this controller through these handlers.
            _mainMenuController.LogoutPressed += MainMenuControllerOnLogoutPressed;
            _mainMenuController.Shown += MainMenuControllerOnShown;
            _mainMenuController.EscapePressed += MainMenuControllerOnEscapePressed;
            _mainMenuController.FBLoginPressed += MainMenuControllerOnFBLoginPressed;
            _mainMenuController.UpdateNeeded += MainMenuControllerOnUpdateNeeded;
            _mainMenuController.GenderAndAgeSpecified += MainMenuControllerOnGenderAndAgeSpecified;
            _processActionService = processActionService;
            // Replies to the actions sent through _processActionService arrive as these events.
            // Each reply handler below picks up the flow at the point where its request left it.
            _processActionService.RequiredGameStateProblem += ProcessActionServiceOnRequiredGameStateProblem;
            _processEventService.ActionFailed += ProcessEventServiceOnActionFailed;
            _processEventService.ActionSucceeded += ProcessEventServiceOnActionSucceeded;
            _processEventService.LoginSucceeded += ProcessEventServiceOnLoginSucceeded;
            _processEventService.LoginFailed += ProcessEventServiceOnLoginFailed;
            _processEventService.LogoutSucceeded += ProcessEventServiceOnLogoutSucceeded;
            _processEventService.RegisterSucceeded += ProcessEventServiceOnRegisterSucceeded;
            _processEventService.RegisterFailed += ProcessEventServiceOnRegisterFailed;
            _processEventService.BonusGrantedEvent += ProcessEventServiceOnBonusGrantedEvent;
            _processEventService.RemoteLogout += ProcessEventServiceOnRemoteLogout;
            _processEventService.UserAccountUpdated += ProcessEventServiceOnUserAccountUpdated;
            _processEventService.RestoreSessionSucceeded += ProcessEventServiceOnRestoreSessionSucceeded;
            _processEventService.RestoreSessionFailed += ProcessEventServiceOnRestoreSessionFailed;
            _processEventService.MapLeft += ProcessEventServiceOnMapLeft;
            _processEventService.NicknameCorrected += ProcessEventServiceOnNicknameCorrectedEvent;
            _processEventService.ShopDataEvent += ProcessEventServiceOnShopDataEvent;
            _processEventService.RoomUpdated += ProcessEventServiceOnRoomUpdated;
            view.ButtonClicked += ViewOnButtonClicked;
            // The Facebook-connect bonus shown on the account view is set from the protocol
            // settings when the controller is built.
            view.SetBonusCoinsAmount(_toolsService.SetupProtocolSettings.ConnectToFacebookBonus);
            _connectionManager.ConnectingInterrupted += ConnectionManagerOnConnectingInterrupted;
            _connectionManager.NetworkErrorHappened += ConnectionManagerOnNetworkErrorHappened;
            _connectionManager.UpdateNeeded += ConnectionManagerOnUpdateNeeded;
            _skinService = skinService;
            _dailyBonusWindowController = dailyBonusWindowController;
            _messageWindowController = messageWindowController;
        }

        /// <summary>
        /// Created on first access through the factory and reused afterwards. StoreService and
        /// ReportProblemWindowController below follow the same lazy pattern.
        /// </summary>
        private ISkinListController SkinListController
        {
            get { return _skinListController ?? (_skinListController = _viewControllerFactory.CreateSkinListController()); }
        }

        private IStoreService StoreService
        {
            get { return _storeService ?? (_storeService = _storeServiceFactory.Create()); }
        }

        private IReportProblemWindowController ReportProblemWindowController
        {
            get { return _reportProblemWindowController ?? (_reportProblemWindowController = _viewControllerFactory.CreateReportProblemWindowController()); }
        }

        /// <summary>
        /// Forwards the room to the tools service and caches it for
        /// ProcessEventServiceOnMapRejoined.
        /// </summary>
        private void ProcessEventServiceOnRoomUpdated(pRoom room)
        {
            _toolsService.UpdateRoom(room);
            _room = room;
        }

        /// <summary>
        /// Reacts only to the daily-bonus shop, matched by id. Its data is always handed to the
        /// window, but the window is opened only when no map is joined, the main menu is not
        /// skipped and the shop has at least one entry.
        /// </summary>
        private void ProcessEventServiceOnShopDataEvent(pShopDataEvent shopDataEvent)
        {
            if (shopDataEvent.shop_id == _toolsService.SetupProtocolSettings.DailyBonusShopId)
            {
                _dailyBonusWindowController.SetShopData(shopDataEvent.shop);
                if (_account.MapJoined || _configurationService.SkipMainMenu)
                    return;
                if (shopDataEvent.shop.Count > 0)
                    _dailyBonusWindowController.Show(false);
            }
        }

        /// <summary>
        /// Turns the profile data entered in the main menu into one account update. A new skin is
        /// chosen only when a gender was given, it differs from the current skin's gender, and the
        /// user has never changed skin. For example, with a skin of the other gender and
        /// HasEverChangedSkin false, choosing a gender sends that gender's skin id. No gender, an
        /// age of zero or less and no skin change means nothing is sent.
        /// </summary>
        private void MainMenuControllerOnGenderAndAgeSpecified(Gender gender, int age)
        {
            SLogger.Log(SLogger.LogComponents.Options, () => String.Format("GenderAndAgeSpecified - gender: {0}; age: {1}", gender, age));
            var skinGender = _skinService.GetSkinGenderById(_optionsService.Options.Skin);
            long? skinId = null;
            if (skinGender != gender && _optionsService.Options.HasEverChangedSkin == false && gender != Gender.NotSpecified)
                skinId = _skinService.GetSkinIdByGender(gender);
            if (gender == Gender.NotSpecified && age <= 0 && !skinId.HasValue)
                return;
            _processActionService.UpdateUserAccountAction(null, skinId, null, gender, age);
        }

        /// <summary>
        /// Only ErrorInvalidProtocol acts for every message type, by disconnecting. The other
        /// handled errors react only to a failed ResetPassword request: they close the spinner,
        /// show a matching message and restart the login through ErrorMessageWindowOnClosed. Any
        /// other error is ignored here.
        /// </summary>
        private void ProcessEventServiceOnActionFailed(ActionError actionError, pMessage.Type type)
        {
            switch (actionError)
            {
                case ActionError.ErrorInvalidProtocol:
                {
                    _connectionManager.Disconnect();
                }
                    break;
                case ActionError.ErrorEmailNotConfirmed:
                {
                    if (type == pMessage.Type.ResetPassword)
                    {
                        // The spinner opened by WrongAuthPasswordDialogOnClosed for the reset
                        // request is closed only if it is still visible.
                        if (_spinnerController.IsShown)
                            _spinnerController.Close();
                        _windowsService.MessageWindowController.ShowEmailNotConfirmedErrorMessage();
                        // ErrorMessageWindowOnClosed removes itself and calls Login(false), so the
                        // user is sent back into the normal login flow once the message is
                        // dismissed.
                        _windowsService.MessageWindowController.Closed += ErrorMessageWindowOnClosed;
                    }
                }
                    break;
                case ActionError.ErrorExpectedExecutionTimeout:
                case ActionError.ErrorInvalidRequest:
                {
                    if (type == pMessage.Type.ResetPassword)
                    {
                        if (_spinnerController.IsShown)
                            _spinnerController.Close();
                        _windowsService.MessageWindowController.ShowInvalidRequestErrorMessage();
                        _windowsService.MessageWindowController.Closed += ErrorMessageWindowOnClosed;
                    }
                }
                    break;
                case ActionError.InternalServerError:
                {
                    if (type == pMessage.Type.ResetPassword)
                    {
                        if (_spinnerController.IsShown)
                            _spinnerController.Close();
                        _windowsService.MessageWindowController.ShowInternalServerErrorMessage();
                        _windowsService.MessageWindowController.Closed += ErrorMessageWindowOnClosed;
                    }
                }
                    break;
            }
        }

        /// <summary>
        /// The reset-password request sent from WrongAuthPasswordDialogOnClosed succeeded. The user
        /// is told to check their email, and the login starts again once that message closes.
        /// </summary>
        private void ProcessEventServiceOnActionSucceeded(pMessage.Type actionType)
        {
            if (actionType == pMessage.Type.ResetPassword)
            {
                _spinnerController.Close();
                _windowsService.MessageWindowController.ShowCheckEmailMessage();
                _windowsService.MessageWindowController.Closed += CheckEmailMessageOnClosed;
            }
        }

        /// <summary>
        /// One-shot handler: it removes itself before calling Login, so later message closes do not
        /// trigger another login.
        /// </summary>
        private void CheckEmailMessageOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= CheckEmailMessageOnClosed;
            Login();
        }

        /// <summary>
        /// True when the stored guest credentials hold the values ResetSessionInfo writes, an empty
        /// key or an id of -1. RegisterAndLoginAsGuest then registers a new guest instead of
        /// logging in.
        /// </summary>
        private bool IsGuestRegisterDataEmpty
        {
            get { return (_optionsService.Options.UserAuthKey.Equals(String.Empty) || _optionsService.Options.UserAuthId == -1); }
        }

        /// <summary>
        /// Any pending rejoin handler from ProcessEventServiceOnRestoreSessionSucceeded is dropped
        /// first, so a late MapRejoined cannot pull the player back onto the map. When the room is
        /// not accessible, the main menu opens only after the message is closed.
        /// </summary>
        private void ProcessEventServiceOnMapLeft(bool isRoomAccessible)
        {
            _processEventService.MapRejoined -= ProcessEventServiceOnMapRejoined;
            if (isRoomAccessible)
                _mainMenuController.ShowViewForcibly();
            else
            {
                _messageWindowController.Closed += MessageWindowControllerOnClosed;
                _messageWindowController.ShowIsRoomAccessibleMessage();
            }
        }

        /// <summary>
        /// One-shot continuation of ProcessEventServiceOnMapLeft.
        /// </summary>
        private void MessageWindowControllerOnClosed()
        {
            _messageWindowController.Closed -= MessageWindowControllerOnClosed;
            _mainMenuController.ShowViewForcibly();
        }

        /// <summary>
        /// The pair is stored first so it can be shown later. When the skin list is open,
        /// SkinListControllerOnClosed shows it instead.
        /// </summary>
        private void ProcessEventServiceOnNicknameCorrectedEvent(string oldValue, string newValue)
        {
            _correctedNicknameValues = new Couple<string, string>(oldValue, newValue);
            if (_showSkinList == false)
            {
                ShowNicknameCorrectedDialog();
            }
        }

        /// <summary>
        /// Requires a non-null _correctedNicknameValues. The field is cleared after the dialog is
        /// shown, so each correction is shown once.
        /// </summary>
        private void ShowNicknameCorrectedDialog()
        {
            _windowsService.DialogWindowController.Closed += NicknameCorrectedDialogWindowControllerOnClosed;
            _windowsService.DialogWindowController.ShowNicknameCorrectedDialog(_correctedNicknameValues.First, _correctedNicknameValues.Second);
            _correctedNicknameValues = null;
        }

        /// <summary>
        /// The Negative button lets the user pick another nickname through the main menu's input
        /// window. Any other button simply accepts the corrected name.
        /// </summary>
        private void NicknameCorrectedDialogWindowControllerOnClosed(WindowButtonType windowButtonType)
        {
            _windowsService.DialogWindowController.Closed -= NicknameCorrectedDialogWindowControllerOnClosed;
            if (windowButtonType == WindowButtonType.Negative)
            {
                _mainMenuController.ShowNicknameInputWindow();
            }
        }

        /// <summary>
        /// Clearing RegistrationStarted lets a later Facebook login success send
        /// FacebookRegisterAction again, which FacebookServiceOnFacebookLoginSucceeded refuses
        /// while the flag is set.
        /// </summary>
        private void ConnectionManagerOnNetworkErrorHappened()
        {
            _account.RegistrationStarted = false;
            _facebookService.ResetSubscriptions();
        }

        /// <summary>
        /// The server ended the session. Listeners are told first, then the local session is
        /// cleared and a dialog is shown for the reason. Only a double login also wipes the stored
        /// credentials: LastSessionType becomes None, so the next Login goes to
        /// RegisterAndLoginAsGuest and registers a new guest. Every branch ends in
        /// DialogWindowControllerOnClosed, which retries the login or quits.
        /// </summary>
        private void ProcessEventServiceOnRemoteLogout(pRemoteLogoutReason reason)
        {
            OnRemoteLogout();
            _account.ClearSession();
            _spinnerController.Close();
            switch (reason)
            {
                case pRemoteLogoutReason.Double:
                {
                    ResetSessionInfo();
                    _windowsService.DialogWindowController.ShowDoubleLoginErrorDialog();
                }
                    break;
                case pRemoteLogoutReason.InvalidDeviceId:
                {
                    _windowsService.DialogWindowController.ShowDeviceBannedErrorDialog();
                }
                    break;
                case pRemoteLogoutReason.Removed:
                {
                    _windowsService.DialogWindowController.ShowUserRemovedErrorDialog();
                }
                    break;
                default:
                {
                    _windowsService.DialogWindowController.ShowInternalServerErrorDialog();
                    // Unknown reasons are logged and sent as a problem report as well as being
                    // shown as an internal server error.
                    SLogger.LogError(SLogger.LogComponents.Network, String.Format("RemoteLogout [Uncaught error: {0}]", reason));
                    ProblemReportSender.SendReportAProblem(String.Format("RemoteLogout: {0}", reason));
                }
                    break;
            }
            _windowsService.DialogWindowController.Closed += DialogWindowControllerOnClosed;
        }

        /// <summary>
        /// One-shot handler added by ProcessEventServiceOnRestoreSessionSucceeded. It puts the
        /// player back onto the map using the room cached in _room.
        /// </summary>
        private void ProcessEventServiceOnMapRejoined(pPlayer pPlayer, List<pChunkPosition> pChunkPositions, long tick)
        {
            _processEventService.MapRejoined -= ProcessEventServiceOnMapRejoined;
            _mainMenuController.ForceJoinMap(pPlayer, pChunkPositions, tick, _room);
        }

        /// <summary>
        /// The session is dropped only when the connection manager will not reconnect. A pending
        /// reconnect keeps the session data for a restore attempt.
        /// </summary>
        private void ConnectionManagerOnConnectingInterrupted(bool shouldReconnect)
        {
            if (shouldReconnect == false)
                _account.ClearSession();
        }

        /// <summary>
        /// Facebook reports an existing login, so the login is sent directly with no registration.
        /// All three Facebook handlers are removed together, so whichever one fires first ends the
        /// attempt.
        /// </summary>
        private void FacebookServiceOnFacebookAlreadyLogin()
        {
            Login(SessionType.Facebook);
            _facebookService.FacebookLoginSucceeded -= FacebookServiceOnFacebookLoginSucceeded;
            _facebookService.FacebookLoginFailed -= FacebookServiceOnFacebookLoginFailed;
            _facebookService.FacebookAlreadyLogin -= FacebookServiceOnFacebookAlreadyLogin;
        }

        /// <summary>
        /// A failed Facebook login wipes the stored credentials. RegisterAndLoginAsGuest then sees
        /// empty guest data and registers a new guest.
        /// </summary>
        private void FacebookServiceOnFacebookLoginFailed()
        {
            ResetSessionInfo();
            _facebookService.FacebookLoginSucceeded -= FacebookServiceOnFacebookLoginSucceeded;
            _facebookService.FacebookLoginFailed -= FacebookServiceOnFacebookLoginFailed;
            _facebookService.FacebookAlreadyLogin -= FacebookServiceOnFacebookAlreadyLogin;

            RegisterAndLoginAsGuest();
        }

        /// <summary>
        /// RegistrationStarted guards against sending FacebookRegisterAction twice. A second
        /// success while a registration is still pending only unsubscribes and reports the problem.
        /// The flag is cleared again by the register reply handlers and by a network error.
        /// </summary>
        private void FacebookServiceOnFacebookLoginSucceeded()
        {
            if (_account.RegistrationStarted)
            {
                _facebookService.FacebookLoginSucceeded -= FacebookServiceOnFacebookLoginSucceeded;
                _facebookService.FacebookLoginFailed -= FacebookServiceOnFacebookLoginFailed;
                _facebookService.FacebookAlreadyLogin -= FacebookServiceOnFacebookAlreadyLogin;
                SLogger.LogToReport(SLogger.LogComponents.Network, "FacebookServiceOnFacebookLoginSucceeded invoke twice");
                ProblemReportSender.SendReportAProblem("Try to invoke FacebookRegisterAction twice");
            }
            else
            {
                _account.RegistrationStarted = true;
                _processActionService.FacebookRegisterAction(_facebookService.UserId, _optionsService.Options.FacebookName, _facebookService.Token, _optionsService.Options.UniqueIdentifier);

                _facebookService.FacebookLoginSucceeded -= FacebookServiceOnFacebookLoginSucceeded;
                _facebookService.FacebookLoginFailed -= FacebookServiceOnFacebookLoginFailed;
                _facebookService.FacebookAlreadyLogin -= FacebookServiceOnFacebookAlreadyLogin;
            }
        }

        /// <summary>
        /// The session type is saved before the request is sent, so a later Login() or
        /// LogoutSucceeded switch follows this same path.
        /// </summary>
        private void Login(SessionType sessionType)
        {
            _optionsService.SetLastSessionType(sessionType);
            _processActionService.LoginAction(sessionType);
        }

        /// <summary>
        /// When the main menu opens after a Facebook login during a guest session, a normal logout,
        /// not a server change, is started. Its reply finishes the switch by registering through
        /// Facebook.
        /// </summary>
        private void MainMenuControllerOnShown()
        {
            if (_reloginWithFacebook)
                MainMenuControllerOnLogoutPressed(false);
        }

        /// <summary>
        /// No bonus feedback at all is shown when the previous run crashed. A daily bonus also
        /// opens the daily window, but only in the main menu state with no map joined. Bonus types
        /// not listed here are ignored.
        /// </summary>
        private void ProcessEventServiceOnBonusGrantedEvent(pBonusGrantedEvent bonusGrantedEvent)
        {
            if (_crashWatcherService.CrashedLastTime)
                return;
            switch (bonusGrantedEvent.type)
            {
                case pBonusType.Daily:
                {
                    _topNotificationController.ShowNotification(String.Format(LangResources.Messages.RegularBonusMessage, bonusGrantedEvent.amount), Scripts.Enums.View.TopNotificationSource.None, null, true, true, true, false, "GiftBox");
                    if (!_account.MapJoined && _processActionService.CheckState(GameState.MainMenu))
                        _dailyBonusWindowController.Show(true);
                }
                    break;
                case pBonusType.IviteFriend:
                {
                    _topNotificationController.ShowNotification(String.Format(LangResources.Messages.FriendSuggestionBonusMessage, bonusGrantedEvent.amount), Scripts.Enums.View.TopNotificationSource.None, null, true, true, true);
                }
                    break;
                case pBonusType.FacebookRegister:
                {
                    _topNotificationController.ShowNotification(String.Format(LangResources.Messages.FacebookRegistrationBonusMessage, bonusGrantedEvent.amount), Scripts.Enums.View.TopNotificationSource.None, null, true, true, true);
                }
                    break;
                case pBonusType.LastInCircle:
                case pBonusType.Relog30Min:
                case pBonusType.Relog60Min:
                case pBonusType.Relog90Min:
                {
                    _topNotificationController.ShowNotification(String.Format(LangResources.Messages.UnknownBonusMessage, bonusGrantedEvent.amount), Scripts.Enums.View.TopNotificationSource.None, null, true, true, true);
                }
                    break;
                case pBonusType.ClientUpdate:
                {
                    _topNotificationController.ShowNotification(String.Format(LangResources.Messages.ClientUpdateBonusMessage, bonusGrantedEvent.amount), Scripts.Enums.View.TopNotificationSource.None, null, true, true, true);
                }
                    break;
            }
        }

        /// <summary>
        /// Does nothing when notifications are disabled or the bonus is less than ten seconds away;
        /// in that case, unlike in the come-back method, no cancel is done either. BonusTimeLeft is
        /// read again inside the delayed action, so the value used is the one current when the
        /// action runs.
        /// </summary>
        private void UpdateBonusNotifications()
        {
            SLogger.Log(SLogger.LogComponents.Options, () => "Update Bonus Notifications!!!");
            if (_optionsService.Options.IsNotificationEnabled == false || _account.BonusTimeLeft < MinBonusNotificationInterval)
                return;
            NotificationService.CancelNotification(BonusNotificationDefaultId);
            _delayedStartLauncher.PerformAction(() =>
            {
                SLogger.Log(SLogger.LogComponents.Options, () => "Setting RegularBonus notification with id: " + BonusNotificationDefaultId + " in " + _account.BonusTimeLeft + " milliseconds");
                NotificationService.SendNotification(BonusNotificationDefaultId, _account.BonusTimeLeft, LangResources.Messages.RegularBonusNotification, true, false, true);
            }, 1);
        }

        /// <summary>
        /// Always cancels the previous come-back notification, then schedules a new one for 11:00
        /// local time seven days ahead when notifications are enabled. For example, at 15:30 the
        /// target is 11:00 a week later, 163.5 hours ahead, which gives a delay of 588,600,000 ms.
        /// The delay is computed here and captured by the action, not computed again when the
        /// action runs.
        /// </summary>
        private void UpdateComeBackNotifications()
        {
            SLogger.Log(SLogger.LogComponents.Options, () => "Update ComeBack Notifications!!!");
            NotificationService.CancelNotification(ComeBackNotificationDefaultId);
            if (_optionsService.Options.IsNotificationEnabled == false)
                return;

            var start = DateTime.Now.AddDays(7);
            var notificationTime = new DateTime(start.Year, start.Month, start.Day, 11, 0, 0);

            var delay = notificationTime - DateTime.Now;

            _delayedStartLauncher.PerformAction(() =>
            {
                SLogger.Log(SLogger.LogComponents.Options, () => "Setting ComeBack notification with id: " + ComeBackNotificationDefaultId + " in " + delay.TotalMilliseconds + " milliseconds");
                NotificationService.SendNotification(ComeBackNotificationDefaultId, (long)delay.TotalMilliseconds, LangResources.Messages.ComeBackNotificationMessage, true, false, true);
            }, 1);
        }

        protected override void OnEscapePressed()
        {
            if (EscapePressed != null)
                EscapePressed();
        }

        /// <summary>
        /// The flag must be set before the logout request, because
        /// ProcessEventServiceOnLogoutSucceeded reads it to start the Facebook login once the
        /// current session has ended.
        /// </summary>
        private void MainMenuControllerOnFBLoginPressed()
        {
            _needLoginWithFacebook = true;
            MainMenuControllerOnLogoutPressed(false);
        }

        private void MainMenuControllerOnEscapePressed()
        {
            OnEscapePressed();
        }

        /// <summary>
        /// An empty nickname is treated as a logout already in progress: the call is logged with a
        /// shortened stack trace and nothing is sent. The spinner is skipped for a server change.
        /// The request goes to the server before the options are logged out locally.
        /// </summary>
        private void MainMenuControllerOnLogoutPressed(bool changeServer)
        {
            if (_optionsService.Options.Nickname == String.Empty)
            {
                SLogger.LogToReport(SLogger.LogComponents.Messages, String.Format("MainMenuControllerOnLogoutPressed twice: {0}", new System.Diagnostics.StackTrace().Dump(300)));
                return;
            }
            _changeServer = changeServer;
            if (!changeServer)
            {
                _spinnerController.Show(WaitingType.None, 3);
            }
            _processActionService.LogoutAction();
            _optionsService.LogOut();
        }

        /// <summary>
        /// The action service found a game-state problem, so both the in-memory session and the
        /// stored credentials are wiped and the next login starts as a new guest.
        /// </summary>
        private void ProcessActionServiceOnRequiredGameStateProblem()
        {
            _account.ClearSession();
            ResetSessionInfo();
        }

        /// <summary>
        /// Central reply to every logout. A server change stops early and hands control to the
        /// ChangeServer listeners. A pending Facebook relogin goes straight to Facebook
        /// registration; otherwise an active Facebook login is ended first. A Facebook or email
        /// session is then replaced by a new guest. A Guest or None session either starts the
        /// requested Facebook login or registers by email with the details entered in the main
        /// menu.
        /// </summary>
        private void ProcessEventServiceOnLogoutSucceeded()
        {
            _processActionService.SetGameState(GameState.Account);
            // Removes the guest-session listeners added at the end of
            // ProcessEventServiceOnLoginSucceeded, so a Facebook login during the flow that
            // follows does not set the relogin flag.
            _facebookService.FacebookLoginSucceeded -= OnFacebookLoginSucceeded;
            _facebookService.FacebookAlreadyLogin -= OnFacebookLoginSucceeded;
            _account.ClearSession();
            if (_changeServer)
            {
                _changeServer = false;
                _mainMenuController.CloseToChangeServer();
                OnChangeServer();
                return;
            }
            else
            {
                if (!_reloginWithFacebook && _facebookService.IsLoggedIn)
                {
                    _facebookService.Logout();
                }
                else if (_reloginWithFacebook)
                {
                    // The relogin path returns before _needLoginWithFacebook is cleared at the end
                    // of this method.
                    FacebookServiceOnFacebookLoginSucceeded();
                    return;
                }
                switch (_optionsService.Options.LastSessionType)
                {
                    case SessionType.Facebook:
                    case SessionType.Email:
                    {
                        // After the reset, IsGuestRegisterDataEmpty is true, so
                        // RegisterAndLoginAsGuest always registers a new guest here.
                        ResetSessionInfo();
                        RegisterAndLoginAsGuest();
                    }
                        break;
                    case SessionType.None:
                    case SessionType.Guest:
                    {
                        _isGuest = false;
                        if (_needLoginWithFacebook)
                        {
                            _facebookService.FacebookLoginSucceeded += FacebookServiceOnFacebookLoginSucceeded;
                            _facebookService.FacebookLoginFailed += FacebookServiceOnFacebookLoginFailed;
                            _facebookService.FacebookAlreadyLogin += FacebookServiceOnFacebookAlreadyLogin;
                            _facebookService.Login();
                        }
                        else
                        {
                            _spinnerController.Close();
                            _processActionService.EmailRegisterAction(_mainMenuController.AuthNickname, _optionsService.Options.UserAuthEmail, _mainMenuController.AuthPassword);
                            // The password is kept only long enough to send the register request.
                            _mainMenuController.AuthPassword = null;
                        }
                    }
                        break;
                }
            }
            _needLoginWithFacebook = false;
        }

        /// <summary>
        /// Chooses registration or login from the stored guest data. For example, after
        /// ResetSessionInfo the id is -1, so a new guest is registered with an empty name; with a
        /// stored id and key, a guest login is sent instead.
        /// </summary>
        private void RegisterAndLoginAsGuest()
        {
            if (IsGuestRegisterDataEmpty)
                _processActionService.GuestRegisterAction(_optionsService.Options.UniqueIdentifier, string.Empty);
            else Login(SessionType.Guest);
        }

        /// <summary>
        /// Added in ShowView; shows any server notification text in a message window.
        /// </summary>
        private void ProcessEventServiceOnNotificationMessage(String message)
        {
            _windowsService.MessageWindowController.ShowServerMessage(message);
        }

        /// <summary>
        /// The restore attempt failed, so the session is dropped and a full login runs with the
        /// stored credentials kept. Screen sleep goes back to the system setting.
        /// </summary>
        private void ProcessEventServiceOnRestoreSessionFailed(ActionError actionError)
        {
            OnRestoreSessionFailed();
            _account.ClearSession();
            _processActionService.SetGameState(GameState.Account);
            Login(false);
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }

        /// <summary>
        /// Writes the values IsGuestRegisterDataEmpty checks for, an id of -1 and an empty key, and
        /// sets LastSessionType to None so Login takes the guest path.
        /// </summary>
        private void ResetSessionInfo()
        {
            _optionsService.SetUserAuthId(-1);
            _optionsService.SetUserAuthKey(String.Empty);
            _optionsService.SetFacebookId(String.Empty);
            _optionsService.SetLastSessionType(SessionType.None);
        }

        /// <summary>
        /// Uses the player id and session secret that ProcessLogin stored through
        /// _account.Initialize.
        /// </summary>
        private void RestoreSession()
        {
            _spinnerController.Show(WaitingType.None, 3);
            _processActionService.RestoreSessionAction(_account.PlayerId, _account.SessionSecret);
        }

        /// <summary>
        /// One-shot continuation used after every nickname error; it reopens the nickname input.
        /// </summary>
        private void ReturnToUsernameInputWindow()
        {
            _windowsService.MessageWindowController.Closed -= ReturnToUsernameInputWindow;
            ShowNicknameInputWindow();
        }

        private void ShowSkinList()
        {
            SkinListController.Show(false);
            SkinListController.Closed += SkinListControllerOnClosed;
        }

        /// <summary>
        /// Clears the flag that was holding back a nickname-corrected notice, then shows that
        /// notice if one arrived while the list was open.
        /// </summary>
        private void SkinListControllerOnClosed(bool isMoreCoinsClicked, IExchangeStoreItem skin)
        {
            SkinListController.Closed -= SkinListControllerOnClosed;
            _showSkinList = false;
            if (_correctedNicknameValues != null)
            {
                ShowNicknameCorrectedDialog();
            }
        }

        private void OnRestoreSessionFailed()
        {
            if (RestoreSessionFailed != null)
                RestoreSessionFailed();
        }

        /// <summary>
        /// The delegate is copied to a local first, so an unsubscribe between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        private void OnRemoteLogout()
        {
            Action handler = RemoteLogout;
            if (handler != null) handler();
        }

        private void OnLoginFailed()
        {
            Action handler = LoginFailed;
            if (handler != null) handler();
        }

        /// <summary>
        /// Entry point for a login from stored options. With isGuestAutoLogin the credentials are
        /// wiped first, which sets LastSessionType to None and therefore always leads to a new
        /// guest registration. Otherwise Facebook starts the Facebook SDK login, Email logs in
        /// directly, and Guest or None go through RegisterAndLoginAsGuest.
        /// </summary>
        public void Login(bool isGuestAutoLogin = false)
        {
            _spinnerController.Show(WaitingType.None, 3);
            if (isGuestAutoLogin)
            {
                ResetSessionInfo();
            }
            switch (_optionsService.Options.LastSessionType)
            {
                case SessionType.Facebook:
                {
                    _isGuest = false;
                    _facebookService.FacebookLoginSucceeded += FacebookServiceOnFacebookLoginSucceeded;
                    _facebookService.FacebookLoginFailed += FacebookServiceOnFacebookLoginFailed;
                    _facebookService.FacebookAlreadyLogin += FacebookServiceOnFacebookAlreadyLogin;
                    _facebookService.Login();
                }
                    break;
                case SessionType.Email:
                {
                    _isGuest = false;
                    Login(SessionType.Email);
                }
                    break;
                case SessionType.None:
                case SessionType.Guest:
                {
                    RegisterAndLoginAsGuest();
                }
                    break;
            }
        }

        /// <summary>
        /// Runs after the connection is up. Old Facebook subscriptions and the relogin flag are
        /// cleared. An existing session on the same server is restored. Moving to another server
        /// calls Login(true), which discards the old credentials and registers a new guest.
        /// </summary>
        public void ProcessConnectionSuccessful(bool connectingToTheOtherServer = false)
        {
            _facebookService.ResetSubscriptions();
            _reloginWithFacebook = false;
            if (_account.IsLoggedIn && !connectingToTheOtherServer)
                RestoreSession();
            else
            {
                Login(connectingToTheOtherServer);
            }
        }

        /// <summary>
        /// Offline mode still needs the main menu and the store exchanges, but no login.
        /// </summary>
        public void GoOffline()
        {
            _mainMenuController.ShowViewForcibly();
            StoreService.InitializeExchanges();
        }

        /// <summary>
        /// Also subscribes to server notification messages each time the view is shown.
        /// </summary>
        public override void ShowView(bool nonStackable)
        {
            _processActionService.SetGameState(GameState.Account);
            _spinnerController.Close();
            _backgroundView.Show(true);
            _processEventService.NotificationMessage += ProcessEventServiceOnNotificationMessage;
            base.ShowView(nonStackable);
        }

        /// <summary>
        /// The Guest button takes the guest path at once. Any other button starts a Facebook login
        /// through the delayed launcher with an argument of 20, after subscribing the three
        /// handlers that end the attempt.
        /// </summary>
        private void ViewOnButtonClicked(AccountButtonType buttonType)
        {
            _isGuest = (buttonType == AccountButtonType.Guest);
            _spinnerController.Show(WaitingType.None, 3);
            if (_isGuest)
            {
                RegisterAndLoginAsGuest();
            }
            else
            {
                _delayedStartLauncher.PerformAction(() =>
            {
                _facebookService.FacebookLoginSucceeded += FacebookServiceOnFacebookLoginSucceeded;
                _facebookService.FacebookLoginFailed += FacebookServiceOnFacebookLoginFailed;
                _facebookService.FacebookAlreadyLogin += FacebookServiceOnFacebookAlreadyLogin;
                _facebookService.Login();
            }, 20);
        }
        }

        /// <summary>
        /// Positive requests a password reset for the stored email, and its result comes back
        /// through ProcessEventServiceOnActionSucceeded or ProcessEventServiceOnActionFailed.
        /// Negative retries the login. Any other button does nothing.
        /// </summary>
        private void WrongAuthPasswordDialogOnClosed(WindowButtonType windowButtonType)
        {
            _windowsService.DialogWindowController.Closed -= WrongAuthPasswordDialogOnClosed;
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                {
                    _processActionService.ResetPasswordAction(_optionsService.Options.UserAuthEmail);
                    _spinnerController.Show(WaitingType.None, 3);
                }
                    break;
                case WindowButtonType.Negative:
                {
                    Login(false);
                }
                    break;
            }
        }

        /// <summary>
        /// One-shot continuation: after an error message, the login starts again with the stored
        /// credentials.
        /// </summary>
        private void ErrorMessageWindowOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= ErrorMessageWindowOnClosed;
            Login(false);
        }

        /// <summary>
        /// Shared close handler for the error dialogs. A non-guest is logged out of Facebook first.
        /// Positive retries the login, Negative quits the game, Neutral does nothing, and any other
        /// value throws.
        /// </summary>
        private void DialogWindowControllerOnClosed(WindowButtonType windowButtonType)
        {
            if (!_isGuest)
                _facebookService.Logout();
            _windowsService.DialogWindowController.Closed -= DialogWindowControllerOnClosed;
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                {
                    Login(false);
                }
                    break;
                case WindowButtonType.Negative:
                {
                    OnQuitGame();
                }
                    break;
                case WindowButtonType.Neutral:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType");
            }
        }

        /// <summary>
        /// Added during guest sessions. A Facebook login only sets the relogin flag here; the
        /// actual switch happens on the next MainMenuControllerOnShown.
        /// </summary>
        private void OnFacebookLoginSucceeded()
        {
            _facebookService.FacebookLoginSucceeded -= OnFacebookLoginSucceeded;
            _facebookService.FacebookAlreadyLogin -= OnFacebookLoginSucceeded;
            _reloginWithFacebook = true;
        }

        private void OnQuitGame()
        {
            if (QuitGame != null)
                QuitGame();
        }

        /// <summary>
        /// The session is cleared and the stored credentials are wiped before any dialog is shown.
        /// The shared close handler is added before the switch, and the two branches that show no
        /// dialog remove it again. An unknown user is registered again as a guest straight away.
        /// </summary>
        private void ProcessEventServiceOnLoginFailed(ActionError error, long banTimeLeft)
        {
            OnLoginFailed();
            _account.ClearSession();
            _spinnerController.Close();
            ResetSessionInfo();
            _windowsService.DialogWindowController.Closed += DialogWindowControllerOnClosed;
            switch (error)
            {
                case ActionError.ErrorInvalidDeviceId:
                {
                    _windowsService.DialogWindowController.ShowInvalidDeviceIdErrorDialog();
                }
                    break;
                case ActionError.ErrorDoubleLogin:
                {
                    _windowsService.DialogWindowController.ShowDoubleLoginErrorDialog();
                    ProblemReportSender.SendReportAProblem(String.Format("LoginFailed: {0}", error));
                }
                    break;
                case ActionError.ErrorBanned:
                {
                    // banTimeLeft is in milliseconds. For example, 125,500 ms becomes 125 s, and
                    // DivRem gives 2 minutes with 5 seconds left over; the 500 ms are dropped by
                    // the integer division.
                    long seconds;
                    var minutes = Math.DivRem(banTimeLeft / 1000, 60, out seconds);
                    _windowsService.DialogWindowController.ShowBannedUserErrorDialog(minutes, seconds);
                }
                    break;
                case ActionError.ErrorPermamentlyBanned:
                {
                    _windowsService.DialogWindowController.ShowPermanentlyBannedUserErrorDialog();
                }
                    break;
                case ActionError.ErrorUnknownUser:
                {
                    _windowsService.DialogWindowController.Closed -= DialogWindowControllerOnClosed;
                    _processActionService.GuestRegisterAction(_optionsService.Options.UniqueIdentifier, string.Empty);
                }
                    break;
                case ActionError.ErrorEmailNotConfirmed:
                {
                    _windowsService.DialogWindowController.Closed -= DialogWindowControllerOnClosed;
                    _windowsService.MessageWindowController.ShowEmailNotConfirmedErrorMessage();
                    _windowsService.MessageWindowController.Closed += ErrorMessageWindowOnClosed;
                }
                    break;
                default:
                {
                    _windowsService.DialogWindowController.ShowInternalServerErrorDialog();
                    ProblemReportSender.SendReportAProblem(String.Format("LoginFailed: {0}", error));
                }
                    break;
            }
        }

        /// <summary>
        /// The current nickname is prefilled, and the maximum length comes from the protocol
        /// settings.
        /// </summary>
        private void ShowNicknameInputWindow(List<string> suggestedNicknames = null)
        {
            _windowsService.InputWindowController.Closed += InputWindowControllerOnClosed;
            _windowsService.InputWindowController.ShowNicknameInput(_optionsService.Options.Nickname, _toolsService.SetupProtocolSettings.MaxNicknameLength, suggestedNicknames, true);
        }

        /// <summary>
        /// Clears RegistrationStarted so a later Facebook success can register again. An
        /// already-registered guest is retried with the first suggested nickname, or with "Guest "
        /// plus the current tick count when no suggestion came back. Nickname errors reopen the
        /// input window after the message. Credential errors restart the login. Unlisted errors
        /// show an internal error and are reported.
        /// </summary>
        private void ProcessEventServiceOnRegisterFailed(ActionError actionError, List<String> suggestedNicknames)
        {
            _account.RegistrationStarted = false;
            _spinnerController.Close();
            switch (actionError)
            {
                case ActionError.ErrorAlreadyRegistered:
                {
                    RegisterGuest(suggestedNicknames.Count > 0 ? suggestedNicknames[0] : "Guest " + DateTime.Now.Ticks);
                }
                    break;
                case ActionError.ErrorNicknameLengthOutOfRange:
                {
                    _windowsService.MessageWindowController.ShowInvalidNicknameErrorMessage();
                    _windowsService.MessageWindowController.Closed += ReturnToUsernameInputWindow;
                }
                    break;
                case ActionError.ErrorInvalidDeviceId:
                {
                    _windowsService.DialogWindowController.ShowInvalidDeviceIdErrorDialog();
                    _windowsService.DialogWindowController.Closed += DialogWindowControllerOnClosed;
                }
                    break;
                case ActionError.ErrorBadWord:
                {
                    _windowsService.MessageWindowController.ShowBadWordErrorMessage();
                    _windowsService.MessageWindowController.Closed += ReturnToUsernameInputWindow;
                }
                    break;
                case ActionError.ErrorNicknameTaken:
                {
                    _windowsService.MessageWindowController.ShowNicknameAlreadyInUseErrorMessage();
                    _windowsService.MessageWindowController.Closed += ReturnToUsernameInputWindow;
                }
                    break;
                case ActionError.ErrorWrongAuthPassword:
                {
                    _windowsService.DialogWindowController.ShowWrongAuthPasswordDialog();
                    _windowsService.DialogWindowController.Closed += WrongAuthPasswordDialogOnClosed;
                }
                    break;
                case ActionError.ErrorBadCredentials:
                {
                    _windowsService.MessageWindowController.ShowBadCredentialsMessage();
                    _windowsService.MessageWindowController.Closed += ErrorMessageWindowOnClosed;
                }
                    break;
                case ActionError.ErrorEmailAlreadyRegister:
                {
                    _windowsService.MessageWindowController.ShowEmailAlreadyRegisterMessage();
                    _windowsService.MessageWindowController.Closed += ErrorMessageWindowOnClosed;
                }
                    break;
                default:
                {
                    _windowsService.DialogWindowController.ShowInternalServerErrorDialog();
                    _windowsService.DialogWindowController.Closed += DialogWindowControllerOnClosed;
                    SLogger.LogError(String.Format("RegisterFailed [Uncaught error: {0}]", actionError));
                    ProblemReportSender.SendReportAProblem(String.Format("RegisterFailed: {0}", actionError));
                }
                    break;
            }
        }

        /// <summary>
        /// After a crash in the previous run, the next fullscreen ad is skipped. Session setup and
        /// notification rescheduling run in every mode, but everything after the MultiplayerMode
        /// check runs only online. The daily-bonus shop request sent here is answered in
        /// ProcessEventServiceOnShopDataEvent.
        /// </summary>
        private void ProcessEventServiceOnLoginSucceeded(pUserAccount userAccountInfo, long sessionSecret)
        {
            if(_crashWatcherService.CrashedLastTime)
                _adsManager.SkipDisplayingFullscreenAd = true;
            _spinnerController.Close();
            ProcessLogin(userAccountInfo, sessionSecret);
            NotificationService.ClearIconBadgeNumber();
            UpdateBonusNotifications();
            UpdateComeBackNotifications();

            if(_connectionManager.MultiplayerMode == false)
                return;
            
            _processActionService.GetShopDataAction(_toolsService.SetupProtocolSettings.DailyBonusShopId);
            SLogger.Log(SLogger.LogComponents.Network, () => "ProcessEventServiceOnLoginSucceeded - userAccountInfo.user_id: " + userAccountInfo.user_info.id);

            ClearStacks();

            // Routing after login. With SkipMainMenu, the first configured mode starts at once. A
            // survival game cut off by a lost connection is joined again after a delay of 1000,
            // without an ad, and its flag is cleared first so this happens once. Otherwise the
            // main menu opens.
            if (_configurationService.SkipMainMenu)
            {
                _optionsService.SetLoginSucceededCounter(1);
                SLogger.Log(SLogger.LogComponents.GameConfiguration, () => String.Format("Skipping MainMenu and playing {0}", _configurationService.Configuration.Modes[0].CurrentCaptions.Top));
                _delayedStartLauncher.PerformAction(() => _mainMenuController.Play(_configurationService.Configuration.Modes[0], true, null), 0);
            }
            else if (_account.ShouldJoinMapAutomaticallyAfterConnectionLost && _configurationService.LastPlayedMode.Type == GlobalGameType.Survival)
            {
                _account.ShouldJoinMapAutomaticallyAfterConnectionLost = false;
                _adsManager.SkipDisplayingFullscreenAd = true;
                _delayedStartLauncher.PerformAction(() => _mainMenuController.Play(_configurationService.LastPlayedMode, false, null), 1000);
            }
            else
            {
                _mainMenuController.ShowView();
            }
            if (_optionsService.Options.LoginSucceededCounter == 0)
            {
                _optionsService.SetLoginSucceededCounter(1);
            }
            // Only Facebook sessions are logged as LoginAsFacebook; email and guest sessions both
            // log LoginAsGuest.
            AnalyticsWrapper.LogEvent((_optionsService.Options.LastSessionType==SessionType.Facebook)?"LoginAsFacebook":"LoginAsGuest");
            if (_showSkinList)
            {
                ShowSkinList();
            }
            // Guest sessions listen for a later Facebook login, so the user can turn the guest
            // account into a Facebook one.
            if (_optionsService.Options.LastSessionType.Equals(SessionType.Guest))
            {
                _facebookService.FacebookLoginSucceeded += OnFacebookLoginSucceeded;
                _facebookService.FacebookAlreadyLogin += OnFacebookLoginSucceeded;
            }
        }

        /// <summary>
        /// Called on a fresh login or a restore, so no views from before the session remain. It
        /// also resets the relogin flag.
        /// </summary>
        private void ClearStacks()
        {
            _viewStack.Clear();
            _modalViewStack.Clear();
            _reloginWithFacebook = false;
        }

        /// <summary>
        /// The returned credentials are stored and a login of the matching type is sent; a Facebook
        /// registration also stores the Facebook id. A credentials type not listed here stores the
        /// id and key but sends no login.
        /// </summary>
        private void ProcessEventServiceOnRegisterSucceeded(pLoginCredentials loginCredentials)
        {
            _account.RegistrationStarted = false;
            _optionsService.SetUserAuthId(loginCredentials.id);
            _optionsService.SetUserAuthKey(loginCredentials.auth_key);
            switch (loginCredentials.type)
            {
                case pCredentialsType.Email:
                {
                    _optionsService.SetLastSessionType(SessionType.Email);
                    _processActionService.LoginAction(SessionType.Email);
                }
                    break;
                case pCredentialsType.Facebook:
                {
                    _optionsService.SetFacebookId(loginCredentials.fb_id);
                    _optionsService.SetLastSessionType(SessionType.Facebook);
                    _processActionService.LoginAction(SessionType.Facebook);
                }
                    break;
                case pCredentialsType.Guest:
                {
                    _optionsService.SetLastSessionType(SessionType.Guest);
                    _processActionService.LoginAction(SessionType.Guest);
                }
                    break;
            }
        }

        /// <summary>
        /// The account state is rebuilt in any case. When no map is joined yet, the stacks are
        /// cleared. If the server says the player is on a map, a one-shot MapRejoined handler and a
        /// connecting spinner wait for the rejoin; otherwise the main menu opens.
        /// </summary>
        private void ProcessEventServiceOnRestoreSessionSucceeded(pUserAccount userAccountInfo, bool isOnMap, long sessionSecret)
        {
            ProcessLogin(userAccountInfo, sessionSecret);
            if (_account.MapJoined == false)
            {
                ClearStacks();

                if (isOnMap == true)
                {
                    _processEventService.MapRejoined += ProcessEventServiceOnMapRejoined;
                    _spinnerController.Show(WaitingType.Connecting, 3);
                }
                else
                {
                    _mainMenuController.ShowView();
                }
            }
        }

        /// <summary>
        /// Shared by fresh logins and restored sessions. The MainMenu state is set before the
        /// account is initialized, and ads are disabled when the remove-ads purchase is owned. The
        /// ads session starts through the launcher with a delay argument of 0, reading the gender
        /// and age that Initialize has just set.
        /// </summary>
        private void ProcessLogin(pUserAccount userAccountInfo, long sessionSecret)
        {
            _processActionService.SetGameState(GameState.MainMenu);
            _account.Initialize(userAccountInfo, sessionSecret, _toolsService.SetupProtocolSettings.RemoveAdsExchange);
            if (_account.RemoveAdsPurchased)
            {
                _adsManager.DisableAds();
            }

             StoreService.InitializeExchanges();
            StoreService.InitiateProcessDeferredPurchases();
            _firebaseNotificationService.SendFcmToken();
            _delayedStartLauncher.PerformAction(() =>
                                                    {
                                                _adsManager.StartSession(Debug.isDebugBuild, _account.Gender, _account.Age, userAccountInfo.user_id);
                                            }, 0);
        }

        /// <summary>
        /// The old and new bonus values are compared before UpdateInfo so the values still in
        /// _account are the old ones. For example, progress 2 against an incoming 3 refreshes the
        /// daily window. Bonus notifications are rescheduled on every update.
        /// </summary>
        private void ProcessEventServiceOnUserAccountUpdated(pUserAccount userAccountInfo)
        {
            var needsToUpdateDailyDialog = (_account.RegularBonusProgress != userAccountInfo.regular_bonus_progress ||
                                            _account.BonusTimeLeft != userAccountInfo.regular_bonus_time_left);
            _account.UpdateInfo(userAccountInfo, _toolsService.SetupProtocolSettings.RemoveAdsExchange);
            if (_account.RemoveAdsPurchased)
            {
                _adsManager.DisableAds();
            }
            UpdateBonusNotifications();
            if (needsToUpdateDailyDialog)
            {
                _dailyBonusWindowController.Update();
            }
        }

        /// <summary>
        /// Checks run in order: any illegal character, reported by the index ValidateUserName
        /// returns (-1 means none); then an empty trimmed name or the Negative button, both shown
        /// as an empty-name error; then the length range. Each failure reopens the input after its
        /// message. The name is trimmed before the length check, so "  Bob  " counts as 3
        /// characters.
        /// </summary>
        private void InputWindowControllerOnClosed(WindowButtonType windowButtonType, string name)
        {
            _windowsService.InputWindowController.Closed -= InputWindowControllerOnClosed;
            var index = name.ValidateUserName();
            if (index != -1)
            {
                _windowsService.MessageWindowController.ShowIllegalSymbolErrorMessage(name[index]);
                _windowsService.MessageWindowController.Closed += ReturnToUsernameInputWindow;
                return;
            }

            if (String.IsNullOrEmpty(name = name.Trim()) || windowButtonType == WindowButtonType.Negative)
            {
                _windowsService.MessageWindowController.ShowEmptyNameErrorMessage();
                _windowsService.MessageWindowController.Closed += ReturnToUsernameInputWindow;
                return;
            }
            if (name.Length < _toolsService.SetupProtocolSettings.MinNicknameLength || name.Length > _toolsService.SetupProtocolSettings.MaxNicknameLength)
            {
                _windowsService.MessageWindowController.ShowInvalidUsernameLengthErrorMessage();
                _windowsService.MessageWindowController.Closed += ReturnToUsernameInputWindow;
                return;
            }

            RegisterGuest(name);
        }

        protected virtual void OnChangeServer()
        {
            Action handler = ChangeServer;
            if (handler != null) handler();
        }

        /// <summary>
        /// Shows the connecting spinner, then sends a guest registration with the chosen name. The
        /// reply arrives in ProcessEventServiceOnRegisterSucceeded or
        /// ProcessEventServiceOnRegisterFailed.
        /// </summary>
        private void RegisterGuest(string name)
        {
            _spinnerController.Show(WaitingType.Connecting, 3);
            _processActionService.GuestRegisterAction(_optionsService.Options.UniqueIdentifier, name);
        }

        /// <summary>
        /// A critical update reported by the connection manager uses the server-wide update info,
        /// not a mode's.
        /// </summary>
        private void ConnectionManagerOnUpdateNeeded()
        {
            SLogger.Log(SLogger.LogComponents.GameConfiguration, () => "Critical update from Connection Manager");
            _spinnerController.Close();
            _windowsService.UpdateWindowController.Show(ClientUpdateUrgency.Critical, _configurationService.Server.UpdateInfo);
            _windowsService.UpdateWindowController.Closed += UpdateWindowControllerOnClosed;
        }

        /// <summary>
        /// Only the Recommended and Critical levels open the update window. Any other level is
        /// logged as an exception and ignored.
        /// </summary>
        private void MainMenuControllerOnUpdateNeeded(GameConfigurationMode mode)
        {
            var updateUrgency = mode.Server.UpdateUrgency;
            SLogger.Log(SLogger.LogComponents.GameConfiguration, () => String.Format("{0} update from Main Menu", updateUrgency));
            switch (updateUrgency)
            {
                case ClientUpdateUrgency.Recommended:
                case ClientUpdateUrgency.Critical:
                    _windowsService.UpdateWindowController.Show(updateUrgency, mode.Server.UpdateInfo);
                    _windowsService.UpdateWindowController.Closed += UpdateWindowControllerOnClosed;
                    break;
                default:
                    SLogger.LogException(SLogger.LogComponents.GameConfiguration, new ArgumentOutOfRangeException(String.Format("clientUpdateUrgency is: {0}", updateUrgency)));
                    break;
            }
        }

        /// <summary>
        /// Positive opens the store page and quits. Negative opens a problem report, and closing
        /// the report reopens this same window. Neutral continues to the selected mode when the
        /// update is recommended. For a critical update, it goes offline only when the server's own
        /// urgency is also Critical, and otherwise does nothing.
        /// </summary>
        private void UpdateWindowControllerOnClosed(WindowButtonType windowButtonType, ClientUpdateUrgency clientUpdateUrgency)
        {
            _windowsService.UpdateWindowController.Closed -= UpdateWindowControllerOnClosed;
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    UnityEngine.Application.OpenURL(_toolsService.SetupProtocolSettings.MarketUrl);
                    OnQuitGame();
                    break;
                case WindowButtonType.Negative:
                    ReportProblemWindowController.ShowUpdateProblem(null);
                    ReportProblemWindowController.Closed += ReportProblemWindowControllerOnClosed;
                    break;
                case WindowButtonType.Neutral:
                    switch (clientUpdateUrgency)
                    {
                        case ClientUpdateUrgency.Recommended:
                            _mainMenuController.PlaySelectedMode();
                            break;
                        case ClientUpdateUrgency.Critical:
                            if (_configurationService.Server.UpdateUrgency == ClientUpdateUrgency.Critical)
                            {
                                _connectionManager.GoOffline();
                                GoOffline();
                            }
                            break;
                        default:
                            SLogger.LogError(SLogger.LogComponents.GameConfiguration, "This shouldn't happen! clientUpdateUrgency isn't Recommended or Critical");
                            break;
                    }
                    break;
                default:
                    SLogger.LogException(SLogger.LogComponents.GameConfiguration, new ArgumentOutOfRangeException("windowButtonType"));
                    break;
            }
        }

        /// <summary>
        /// Reopens the update window and subscribes its close handler again, so the user keeps
        /// returning to it until they pick Positive or Neutral.
        /// </summary>
        private void ReportProblemWindowControllerOnClosed(WindowButtonType windowButtonType, string inputText)
        {
            ReportProblemWindowController.Closed -= ReportProblemWindowControllerOnClosed;
            _windowsService.UpdateWindowController.ShowView();
            _windowsService.UpdateWindowController.Closed += UpdateWindowControllerOnClosed;
        }
    }
}
