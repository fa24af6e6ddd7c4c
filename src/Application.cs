/*
 * Bootstraps the game: the constructor stores the injected services, sets the frame rate and
 * background, and subscribes to app lifecycle, configuration, license and network events. Once
 * configuration arrives, an account controller is created. Debug builds then go through the server
 * picker and other builds go straight to license verification. A passing license attaches
 * connection handlers and connects; a failing one shows a message whose closing quits. Quit, pause
 * and focus events adjust the connection, account state and screen sleep timeout, and uncaught
 * exceptions not on a known list are logged and reported.
 */
using System;
using Ninject;
using Planet.Controller;
using Planet.Controller.Account;
using Planet.Controller.Network;
using Planet.Controller.Shared.Spinner;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Enums.View;
using Planet.Model.Options;
using Planet.Scripts.Enums.View;
using Planet.Service.ModalWindowsService;
using Planet.Service.Configuration;
using Planet.Service.CrashWatcher;
using Planet.Service.Friendship;
using Planet.Service.LicenseVerification;
using Planet.Service.Network;
using Planet.Service.Notification;
using Planet.Service.Options;
using Planet.Tools;
using Planet.View;
using Planet.View.SelectServer;
using Planet.View.Game;
using protocol;
using Uniject;
using Uniject.Impl;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Planet
{
    /// <summary>
    /// Application is controller instance that bootstrap the game.
    /// </summary>
    public class Application : TestableComponent
    {
        private readonly ISpinnerController _spinnerController;
        private readonly IOptionsService _optionsService;
        private readonly IConnectionManager _connectionManager;
        private readonly IWindowsService _windowsService;
        private readonly IProcessActionService _processActionService;
        private readonly IThreadController _threadController;
        private readonly IBackgroundView _backgroundView;
        private readonly IGenericFactory<IAccountController> _accountControllerFactory;
        private readonly ILicenseVerification _licenseVerification;
        private IAccountController _accountController;
        private SelectServerView _selectServerView;
        private bool _isApplicationStarted;
        /// <summary>
        /// Set when a network error arrives while the app is unfocused, and cleared on each
        /// successful connection.
        /// </summary>
        private bool _connectionLostOnUnfocusedApplication;
        private bool _isFocused;
        /// <summary>
        /// Sleep timeout saved when focus is lost and restored when focus returns.
        /// </summary>
        private int _savedTimeout;

        // we have set of known unity exceptions that is not easy to fix
        // and thay are excluded from exception watcher( mostly unity framework bugs )
        private readonly String[] _exceptions =
        {
            "UpdateFingerTouchMap", "UIPanel.cs:", "AndroidJavaRunnableProxy", "UIWidget.GetSides",
            "InvokeJavaProxyMethod", "UIPanel.UpdateWidgets", "UnityEngine.Transform.get_localPosition",
            "UIRect+AnchorPoint.GetSides",
            "UnityEngine.Vector4.op_Multiply", "UnityEngine.Object.CompareBaseObjects", "UISprite.get_border",
            "UIDrawCall.UpdateMaterials"
        };

        public Application([Specify(Path = "Scripts")] TestableGameObject obj, IOptionsService optionsService,
            ICrashWatcherService crashWatcherService, IFriendshipService friendshipService,
            ICameraFogDisabler cameraFogDisabler, IConnectionManager connectionManager,
            ISpinnerController spinnerController,
            IWindowsService windowsService, IProcessActionService processActionService,
            IThreadController threadController,
            IBackgroundView backgroundView, IUnityEventService eventService,
            IGenericFactory<IAccountController> accountControllerFactory,
            ILicenseVerification licenseVerification,
            IConfigurationService configurationService,
            IFirebaseNotificationService firebaseNotificationService) : base(obj)
        {
            SLogger.Log(SLogger.LogComponents.Network, () => "Application - Constructor");
            _optionsService = optionsService;
            _connectionManager = connectionManager;
            _windowsService = windowsService;
            _processActionService = processActionService;
            _threadController = threadController;
            _backgroundView = backgroundView;
            _accountControllerFactory = accountControllerFactory;
            _licenseVerification = licenseVerification;
            _spinnerController = spinnerController;

            // Caps rendering at 30 frames per second for the whole app.
            UnityEngine.Application.targetFrameRate = 30;

            backgroundView.Show(true);

            // These handlers are attached once, here. The connection success, reconnect and
            // offline handlers are left out because VerifyLicense detaches them and a passing
            // license result attaches them again.
            _processActionService.RequiredGameStateProblem += ProcessActionServiceOnRequiredGameStateProblem;
            _licenseVerification.Result += LicenseVerificationOnResult;
            eventService.ApplicationPause += EventServiceOnApplicationPause;
            eventService.ApplicationQuit += ApplicationEventsServiceOnApplicationQuit;
            configurationService.ConfigurationObtained += ConfigurationServiceOnConfigurationObtained;

            eventService.ApplicationFocus += EventsServiceOnApplicationFocus;
            _connectionManager.NetworkErrorHappened += ConnectionManagerOnNetworkErrorHappened;

            // Unity may raise this event from any thread, so ExceptionHandler posts its report to
            // the main thread.
            UnityEngine.Application.logMessageReceivedThreaded += ExceptionHandler;

            AnalyticsWrapper.StartSession();

            firebaseNotificationService.Initialize();
        }

        /// <summary>
        /// Created from the injector kernel on first use, with its completion handler attached
        /// once; later reads return the same instance.
        /// </summary>
        private SelectServerView SelectServerView
        {
            get
            {
                if (_selectServerView == null)
                {
                    _selectServerView = UnityInjector.Kernel.Get<SelectServerView>();
                    _selectServerView.ServerSelectionCompleted += SelectServerViewOnServerSelectionCompleted;
                }

                return _selectServerView;
            }
        }

        private void EventServiceOnApplicationPause(bool isPaused)
        {
            // The two states are combined as flags. The away status is sent only in the menu or on
            // the map, and the pause flag is used as the away value.
            if (_processActionService.CheckState(GameState.MainMenu | GameState.OnMap))
            {
                _processActionService.UpdateUserAccountAction(isAway: isPaused);
            }
        }

        private void ConfigurationServiceOnConfigurationObtained()
        {
            // The account controller and its handlers are set up only on the first configuration,
            // so a later configuration does not subscribe twice.
            if (_accountController == null)
            {
                _accountController = _accountControllerFactory.Create();
                _accountController.EscapePressed += AccountControllerOnEscapePressed;
                _accountController.QuitGame += AccountControllerOnQuitGame;
                _accountController.ChangeServer += AccountControllerOnChangeServer;
            }

            // Debug builds let the user pick a server first, and the picker's completion then
            // calls VerifyLicense; other builds verify at once.
            if (DeviceInfo.IsDebugBuild)
            {
                SelectServerView.Show();
            }
            else
            {
                VerifyLicense();
            }

            if (Constants.IsSurvivalOnlyBuild || Constants.IsCreativeOnlyBuild)
            {
                _backgroundView.SetBackgroundColor(new Color(0.85f, 0.85f, 0.85f, 1f));
            }

            // The texture pack default is applied only when no TexturePack preference has been
            // stored yet.
            if (Constants.IsCreativeOnlyBuild && !PlayerPrefs.HasKey("TexturePack"))
            {
                _optionsService.SetTexturePack(TexturePack.Medieval);
            }
        }

        private void VerifyLicense()
        {
            SLogger.Log(SLogger.LogComponents.Network, () => "Application - VerifyLicense");

            // Connection handlers are detached before verifying, and LicenseVerificationOnResult
            // attaches them again on success. A repeated verification after a server change
            // therefore leaves each handler attached only once.
            _connectionManager.ConnectionSuccessful -= ConnectionManagerOnConnectionSuccessful;
            _connectionManager.Reconnecting -= ConnectionManagerOnReconnecting;
            _connectionManager.OfflineModeSelected -= ConnectionManagerOnOfflineModeSelected;

            _spinnerController.Show(WaitingType.None, 3, SpinnerPriority.None);

            _licenseVerification.Verify();
        }

        private void ShowQuitDialog()
        {
            _windowsService.DialogWindowController.ShowQuitGameDialog();
            // Subscribed each time a dialog opens; QuitGameDialogOnClosed detaches itself, so each
            // dialog triggers a single call.
            _windowsService.DialogWindowController.Closed += QuitGameDialogOnClosed;
        }

        private static void QuitGame()
        {
            UnityEngine.Application.Quit();
        }

        private void AccountControllerOnChangeServer()
        {
            SelectServerView.Show();
        }

        private static void AccountControllerOnQuitGame()
        {
            QuitGame();
        }

        private void ConnectionManagerOnReconnecting()
        {
            _spinnerController.Show(WaitingType.Connecting, 3, SpinnerPriority.None);
            // Checks the field rather than the property, so a reconnect does not create the server
            // view just to disable it.
            if (_selectServerView != null)
            {
                SelectServerView.Enabled = false;
            }
        }

        private void ConnectionManagerOnConnectionSuccessful(bool connectingToTheOtherServer)
        {
            SLogger.Log(SLogger.LogComponents.Network, () => "ConnectionServiceOnConnectionSuccessful");

            // Clears the flag for a loss while unfocused and marks the app as started before the
            // account controller takes over.
            _connectionLostOnUnfocusedApplication = false;
            _isApplicationStarted = true;

            _accountController.ProcessConnectionSuccessful(connectingToTheOtherServer);
        }

        private void AccountControllerOnEscapePressed()
        {
            ShowQuitDialog();
        }

        private void QuitGameDialogOnClosed(WindowButtonType windowButtonType)
        {
            // Detached first so the handler runs once per dialog; any button other than Positive
            // or Negative throws.
            _windowsService.DialogWindowController.Closed -= QuitGameDialogOnClosed;

            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    QuitGame();
                    break;
                case WindowButtonType.Negative:
                    //do nothing;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType");
            }
        }

        private void ConnectionManagerOnOfflineModeSelected()
        {
            _accountController.GoOffline();
        }

        private void ConnectionManagerOnActionSent(ProtoAction protoAction)
        {
            // Only the QUIT action completes the graceful shutdown started in
            // ApplicationEventsServiceOnApplicationQuit.
            if (protoAction.ProtoActionType.Equals(pMessage.Type.QUIT))
            {
                ConnectionServiceOnSendingFinished();
            }
        }

        private void ConnectionServiceOnSendingFinished()
        {
            // Unsubscribes so that later sent actions no longer trigger shutdown, disconnects, and
            // then queues destruction of the thread controller as a task on that controller.
            _connectionManager.ActionSent -= ConnectionManagerOnActionSent;
            _connectionManager.Disconnect();

            _threadController.AddTask(() => { _threadController.Destroy(); });
        }

        private void ShowLicenseVerificationFailedOnClosed()
        {
            // Detached first so the handler runs only once; it then opens an external URL and
            // quits.
            _windowsService.MessageWindowController.Closed -= ShowLicenseVerificationFailedOnClosed;

            UnityEngine.Application.OpenURL("market://details?id=com.example.game");
            QuitGame();
        }

        private void ProcessActionServiceOnRequiredGameStateProblem()
        {
            // Reports the problem, resets the game state to Init and drops the connection, so the
            // flow starts again from the beginning.
            ProblemReportSender.SendReportAProblem("RequiredGameStateProblem");

            _processActionService.SetGameState(GameState.Init);
            _connectionManager.Disconnect();
        }

        private void ApplicationEventsServiceOnApplicationQuit()
        {
            // There are three cases. When connected past Init, a disconnect action is sent and
            // teardown waits until the QUIT action is sent. When connected at Init, it disconnects
            // at once and queues the thread shutdown. When not connected, it destroys the thread
            // controller directly.
            if (_connectionManager.IsConnected)
            {
                if (!_processActionService.CheckState(GameState.Init))
                {
                    // Subscribed before the action is sent so that the QUIT confirmation is not
                    // missed.
                    _connectionManager.ActionSent += ConnectionManagerOnActionSent;
                    _processActionService.DisconnectAction();
                    _connectionManager.GracefulDisconnect();
                }
                else
                {
                    _connectionManager.Disconnect();

                    _threadController.AddTask(() => { _threadController.Destroy(); });
                }
            }
            else
            {
                _threadController.Destroy();
            }
        }

        private void SelectServerViewOnServerSelectionCompleted()
        {
            // An existing connection is dropped and flagged as a switch away from the default
            // server before the new verification and connection.
            if (_connectionManager.IsConnected)
            {
                _connectionManager.Disconnect();
                _connectionManager.ConnectingToTheOtherServer = true;
                _connectionManager.UseDefaultServer = false;
            }

            VerifyLicense();
        }

        private void LicenseVerificationOnResult(bool result)
        {
            // The result may arrive off the main thread, so handling is moved to the main thread.
            _threadController.AddTaskToMainThread(() =>
            {
                SLogger.Log(SLogger.LogComponents.Network, () => "Application - LicenseVerificationResult; result: " + result);
                // On success, the connection handlers are attached before Connect so the first
                // events are caught. On failure, the spinner shown by VerifyLicense is closed and
                // a message opens whose closing quits the game.
                if (result)
                {
                    _connectionManager.ConnectionSuccessful += ConnectionManagerOnConnectionSuccessful;
                    _connectionManager.Reconnecting += ConnectionManagerOnReconnecting;
                    _connectionManager.OfflineModeSelected += ConnectionManagerOnOfflineModeSelected;

                    _connectionManager.ProcessSpinnerInterrupt(true);

                    _connectionManager.Connect();
                }
                else
                {
                    _spinnerController.Close(SpinnerPriority.None);
                    _windowsService.MessageWindowController.Closed += ShowLicenseVerificationFailedOnClosed;
                    _windowsService.MessageWindowController.ShowLicenseVerificationFailed();
                }
            }, immediate: false);
        }

        private void ExceptionHandler(string condition, string stacktrace, LogType type)
        {
            // Only exceptions are handled. A stack trace containing any entry of _exceptions is
            // ignored; for example, one mentioning UIPanel.UpdateWidgets is neither logged nor
            // reported.
            if (type == LogType.Exception)
            {
                // check for known exceptions
                for(int i = 0; i < _exceptions.Length; i++)
                {
                    if (stacktrace.Contains(_exceptions[i]))
                    {
                        return;
                    }
                }

                SLogger.LogError(string.Format("{0}: {1}\n{2}", type, condition, stacktrace));

                // The report is sent from the main thread, since this handler may run on another
                // thread.
                _threadController.AddTaskToMainThread(() =>
                {
                    ProblemReportSender.SendReportAProblem("Uncaught exception");
                }, false);
            }
        }

        private void EventsServiceOnApplicationFocus(bool focusStatus)
        {
            SLogger.LogToReport(SLogger.LogComponents.GUI, "Application focus: " + focusStatus);
            if (focusStatus)
            {
                // The navigation bar is hidden again each time the app regains focus.
                ImmersiveModeEnabler.HideNavigationBar();
            }

            _isFocused = focusStatus;
            _connectionManager.GameWithFocus = _isFocused;

            // On losing focus, the current timeout is saved and the system setting is applied; on
            // regaining focus, the saved value is restored.
            if (!focusStatus)
            {
                _savedTimeout = Screen.sleepTimeout;
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
            }
            else
            {
                Screen.sleepTimeout = _savedTimeout;
            }
        }

        private void ConnectionManagerOnNetworkErrorHappened()
        {
            // A network error while the app is focused is not recorded here.
            if (!_isFocused)
            {
                _connectionLostOnUnfocusedApplication = true;
            }
        }
    }
}
