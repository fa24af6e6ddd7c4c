/*
 * ConnectionManager keeps three pieces of shared state: MultiplayerMode, _connecting, and the one
 * waiting action in _pendingAction. Connect picks the server address, marks the attempt and asks
 * IConnectionService for a TCP link. The attempt ends when the server accepts the protocol,
 * refuses it, the link fails or drops, or the player gives up on the spinner. Handlers for
 * connection and protocol events post their work with AddTaskToMainThread, so they change the
 * shared state on the main thread. After a login or a restored session, the waiting action runs,
 * but only if the game is still in multiplayer mode. Dialog buttons lead back into Connect,
 * GoOnline or GoOffline.
 */
using System;
using Planet.Controller;
using Planet.Controller.Shared.Spinner;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Service.Configuration;
using Planet.Service.ModalWindowsService;
using Planet.Tools;
using protocol;

namespace Planet.Service.Network
{
    /// <summary>
    /// Whether the game plays online, and its connection to the game server when it does. A
    /// connection counts as made once the server has accepted the protocol. When it cannot be
    /// made or drops while online, the player chooses to reconnect, to stay offline or to start
    /// singleplayer survival; an action that needs the server waits for the next login, or asks
    /// the player to reconnect while offline.
    /// </summary>
    public class ConnectionManager : IConnectionManager
    {
        private readonly IConfigurationService _configurationService;
        private readonly IConnectionService _connectionService;
        private readonly IProcessEventService _processEventService;
        private readonly ISpinnerController _spinnerController;
        private readonly IThreadController _threadController;
        private readonly IWindowsService _windowsService;

        /// <summary>
        /// True from Connect until the protocol is accepted or refused, the link fails or drops, or
        /// Disconnect, GoOffline or the spinner ends the attempt. It is volatile because
        /// CheckAndInvokeAction and the main-thread tasks both read it.
        /// </summary>
        private volatile bool _connecting;
        /// <summary>
        /// Only one action can wait at a time, and a newer one replaces an older one. The waiting
        /// action is cleared when it runs, and when the game goes offline, the player cancels, the
        /// spinner is given up, or the protocol is refused.
        /// </summary>
        private Action _pendingAction;

        public ConnectionManager(IConnectionService connectionService, IConfigurationService configurationService,
            IProcessEventService processEventService, IWindowsService windowsService,
            ISpinnerController spinnerController, IThreadController threadController)
        {
            _connectionService = connectionService;
            _configurationService = configurationService;
            _processEventService = processEventService;
            _windowsService = windowsService;
            _spinnerController = spinnerController;
            _threadController = threadController;
            // The manager starts in online mode and falls back to the built-in server when no
            // server is configured.
            UseDefaultServer = true;
            MultiplayerMode = true;

            _connectionService.ActionSent += ConnectionServiceOnActionSent;
            _connectionService.ConnectionLost += ConnectionServiceOnConnectionLost;
            _connectionService.Disconnected += ConnectionServiceOnDisconnected;
            _processEventService.SetupProtocolSucceeded += ProcessEventServiceOnSetupProtocolSucceeded;
            _processEventService.SetupProtocolFailed += ProcessEventServiceOnSetupProtocolFailed;
            _processEventService.LoginSucceeded += ProcessEventServiceOnLoginSucceeded;
            _processEventService.RestoreSessionSucceeded += ProcessEventServiceOnRestoreSessionSucceeded;
        }

        public event Action<ProtoAction> ActionSent;
        public event Action<bool> ConnectingInterrupted;
        public event Action ConnectionLostDialogShown;
        public event Action<bool> ConnectionSuccessful;
        public event Action Disconnected;
        public event Action NetworkErrorHappened;
        public event Action OfflineModeSelected;
        public event Action Reconnecting;
        public event Action RemainOffline;
        public event Action UpdateNeeded;
        public event Action StartSingleplayerSurvivalMode;

        public bool ConnectingToTheOtherServer { get; set; }

        public Couple<string, int> CurrentAddress { get; private set; }

        /// <summary>
        /// Set once the connection failed or dropped in this run; the game then does not ask for
        /// a rating.
        /// </summary>
        public bool DontShowRateUs { get; private set; }

        public bool GameWithFocus { get; set; }

        public bool IsConnected
        {
            get { return _connectionService.IsConnected; }
        }

        /// <summary>
        /// False while the player plays offline.
        /// </summary>
        public bool MultiplayerMode { get; private set; }

        /// <summary>
        /// While set, the built-in server address stands in for a configuration that names none.
        /// </summary>
        public bool UseDefaultServer { get; set; }

        /// <summary>
        /// Three cases decide what happens. Online, connected and not connecting: the action runs
        /// now. Online and connecting: the action waits for the login. Otherwise, whether offline
        /// or online with no link and no attempt, the player is asked to reconnect and the action
        /// waits on that answer.
        /// </summary>
        public void CheckAndInvokeAction(Action action)
        {
            if (MultiplayerMode && IsConnected && !_connecting)
            {
                action();
                return;
            }
            if (MultiplayerMode && _connecting)
            {
                _pendingAction = action;
                return;
            }
            // The dialog's buttons read Cancel, then Reconnect.
            _windowsService.DialogWindowController.Closed += OfflineModeNoConnectionDialogOnClosed;
            _windowsService.DialogWindowController.ShowOfflineModeNoConnectionDialog();
            // The action is stored after the dialog opens; OfflineModeNoConnectionDialogOnClosed
            // either runs it through GoOnline or drops it.
            _pendingAction = action;
        }

        public void Connect()
        {
            Couple<string, int> address = ServerAddress();
            // When no server is configured and UseDefaultServer is off, only a network error is
            // reported, and MultiplayerMode and _connecting stay as they were.
            if (address == null)
            {
                SLogger.LogError(SLogger.LogComponents.Network, "No server to connect to");
                OnNetworkErrorHappened();
                return;
            }
            MultiplayerMode = true;
            _connecting = true;
            CurrentAddress = address;
            // The interruption must be reset before Connect, because ConnectionService ignores
            // Connect while interrupted.
            _connectionService.ResetInterruption();
            _connectionService.Connect(address.First, address.Second, ConnectionType.Tcp);
        }

        /// <summary>
        /// MultiplayerMode is left as it is, so with ConnectingToTheOtherServer set, the
        /// Disconnected that follows connects to whatever address ServerAddress now gives.
        /// </summary>
        public void Disconnect()
        {
            _connecting = false;
            _connectionService.Disconnect();
        }

        public void GoOffline()
        {
            // MultiplayerMode is cleared first, so the Disconnected this may cause does not
            // reconnect and a later lost link shows no dialog.
            MultiplayerMode = false;
            _pendingAction = null;
            ConnectingToTheOtherServer = false;
            if (_connecting)
            {
                _connecting = false;
                _connectionService.Interrupt();
            }
            if (IsConnected)
            {
                _connectionService.Disconnect();
            }
        }

        public void GoOnline()
        {
            MultiplayerMode = true;
            // When a link exists or is already being made, nothing more is needed; a waiting
            // action then runs after login.
            if (!IsConnected && !_connecting)
            {
                Connect();
            }
        }

        public void GracefulDisconnect()
        {
            _connecting = false;
            // Unlike Disconnect, this lets queued actions be written before the link closes.
            _connectionService.GracefulDisconnect();
        }

        /// <summary>
        /// While set, giving up on the waiting spinner interrupts the connecting.
        /// </summary>
        public void ProcessSpinnerInterrupt(bool process)
        {
            // Removing the handler before adding it keeps it subscribed only once, however many
            // times this is called with true.
            _spinnerController.Interrupted -= SpinnerControllerOnInterrupted;
            if (process)
            {
                _spinnerController.Interrupted += SpinnerControllerOnInterrupted;
            }
        }

        public void UserActivity()
        {
            _connectionService.UserActivity();
        }

        private Couple<string, int> ServerAddress()
        {
            if (_configurationService.Server != null)
            {
                // A configured server takes precedence over the built-in address.
                return _configurationService.Server.FullAddress;
            }
            return UseDefaultServer ? Constants.DefaultServer : null;
        }

        private void SpinnerControllerOnInterrupted(WaitingType waitingType)
        {
            // Giving up the spinner outside an attempt changes nothing.
            if (!_connecting)
            {
                return;
            }
            _connecting = false;
            _pendingAction = null;
            _connectionService.Interrupt();
            // The game switches to offline play before ConnectingInterrupted and then
            // OfflineModeSelected are raised.
            MultiplayerMode = false;
            // The session is kept, so connecting again later restores it.
            Action<bool> interrupted = ConnectingInterrupted;
            if (interrupted != null)
            {
                interrupted(true);
            }
            OnOfflineModeSelected();
        }

        private void ProcessEventServiceOnSetupProtocolSucceeded(pProtocolSettings settings)
        {
            _threadController.AddTaskToMainThread(() =>
            {
                // A protocol setup that completes after the attempt was given up or dropped starts
                // no ping controller and raises nothing.
                if (!_connecting)
                {
                    return;
                }
                _connecting = false;
                _connectionService.StartPingController();
                // The flag is read and cleared before the event, so listeners learn whether this
                // was a server switch, and a later Disconnected does not connect again.
                bool otherServer = ConnectingToTheOtherServer;
                ConnectingToTheOtherServer = false;
                Action<bool> handler = ConnectionSuccessful;
                if (handler != null)
                {
                    handler(otherServer);
                }
            });
        }

        /// <summary>
        /// The server refuses this client's protocol: the client must be updated.
        /// </summary>
        private void ProcessEventServiceOnSetupProtocolFailed(ActionError error, string marketUrl)
        {
            _threadController.AddTaskToMainThread(() =>
            {
                // No dialog is shown here; UpdateNeeded alone tells the listeners, after the
                // attempt and the waiting action are cleared.
                _connecting = false;
                _pendingAction = null;
                SLogger.LogError(SLogger.LogComponents.Network, "Setup protocol failed: " + error);
                Action handler = UpdateNeeded;
                if (handler != null)
                {
                    handler();
                }
            });
        }

        private void ProcessEventServiceOnLoginSucceeded(pUserAccount account, long sessionSecret)
        {
            // A fresh login and a restored session both release the waiting action.
            RunPendingAction();
        }

        private void ProcessEventServiceOnRestoreSessionSucceeded(pUserAccount account, bool isMapJoined, long sessionSecret)
        {
            RunPendingAction();
        }

        private void RunPendingAction()
        {
            // The action is taken and cleared on the main thread before it runs, so it runs at
            // most once. If the game went offline in between, it is dropped without running.
            _threadController.AddTaskToMainThread(() =>
            {
                Action action = _pendingAction;
                _pendingAction = null;
                if (action != null && MultiplayerMode)
                {
                    action();
                }
            });
        }

        private void ConnectionServiceOnActionSent(ProtoAction action)
        {
            Action<ProtoAction> handler = ActionSent;
            if (handler != null)
            {
                handler(action);
            }
        }

        private void ConnectionServiceOnConnectionLost(bool wasConnected)
        {
            _threadController.AddTaskToMainThread(() =>
            {
                // wasConnected only chooses the log text: true for a dropped link, false for a
                // link that could not be made. Either way, DontShowRateUs is set and
                // NetworkErrorHappened is raised.
                _connecting = false;
                DontShowRateUs = true;
                SLogger.LogWarning(SLogger.LogComponents.Network,
                    () => wasConnected ? "Connection lost" : "No connection to " + CurrentAddress);
                OnNetworkErrorHappened();
                // In offline mode no dialog is shown, which is how GoOffline keeps later losses
                // quiet.
                if (!MultiplayerMode)
                {
                    return;
                }
                // The waiting spinner is closed before the lost-connection dialog replaces it.
                _spinnerController.Close();
                // The subscription is made before the dialog is shown;
                // LostConnectionDialogOnClosed removes it on the first close.
                _windowsService.ThreeButtonsDialogWindowController.Closed += LostConnectionDialogOnClosed;
                _windowsService.ThreeButtonsDialogWindowController.ShowLostConnectionDialog();
                Action shown = ConnectionLostDialogShown;
                if (shown != null)
                {
                    shown();
                }
            });
        }

        private void ConnectionServiceOnDisconnected()
        {
            _threadController.AddTaskToMainThread(() =>
            {
                Action handler = Disconnected;
                if (handler != null)
                {
                    handler();
                }
                // A deliberate switch of servers connects to the newly chosen one.
                if (ConnectingToTheOtherServer && MultiplayerMode)
                {
                    Connect();
                }
            });
        }

        /// <summary>
        /// Reconnect, Offline, Start survival.
        /// </summary>
        private void LostConnectionDialogOnClosed(WindowButtonType windowButtonType)
        {
            // The handler unsubscribes first, so the next dialog does not call it twice. Button
            // types other than the three below change nothing.
            _windowsService.ThreeButtonsDialogWindowController.Closed -= LostConnectionDialogOnClosed;
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    Action reconnecting = Reconnecting;
                    if (reconnecting != null)
                    {
                        reconnecting();
                    }
                    // Reconnecting is raised before the new attempt starts.
                    Connect();
                    break;
                case WindowButtonType.Negative:
                    GoOffline();
                    OnOfflineModeSelected();
                    break;
                case WindowButtonType.Neutral:
                    // Going offline first means the survival start does not compete with a link or
                    // a waiting action.
                    GoOffline();
                    Action start = StartSingleplayerSurvivalMode;
                    if (start != null)
                    {
                        start();
                    }
                    break;
            }
        }

        /// <summary>
        /// Cancel, Reconnect.
        /// </summary>
        private void OfflineModeNoConnectionDialogOnClosed(WindowButtonType windowButtonType)
        {
            _windowsService.DialogWindowController.Closed -= OfflineModeNoConnectionDialogOnClosed;
            // Negative is the Reconnect button of this dialog.
            if (windowButtonType == WindowButtonType.Negative)
            {
                GoOnline();
                // When already connected, GoOnline starts no attempt, so no login follows, and the
                // action is run directly; otherwise it waits for the login.
                if (IsConnected && !_connecting)
                {
                    RunPendingAction();
                }
                return;
            }
            // Cancel, or any other button, drops the waiting action and keeps the current mode.
            _pendingAction = null;
            Action handler = RemainOffline;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnNetworkErrorHappened()
        {
            Action handler = NetworkErrorHappened;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// This is raised both when the spinner is given up and when Offline is chosen in the
        /// lost-connection dialog.
        /// </summary>
        private void OnOfflineModeSelected()
        {
            Action handler = OfflineModeSelected;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
