/*
 * ConnectionService owns at most one INetworkService at a time. Connect drops the previous
 * service, creates a new one from the factory and subscribes to it. When the link comes up, the
 * process-action service receives it, the game state becomes Connect and the protocol version is
 * sent. A failed or lost link drops the service and raises ConnectionLost unless interrupted. The
 * ping controller, started by StartPingController, hears of every received event and reports a
 * silent link through the same loss path. Callbacks compare their sender with the current service,
 * so a replaced service cannot act on the new link.
 */
using System;
using Planet.Controller.Network;
using Planet.Enums;
using Planet.Tools;

namespace Planet.Service.Network
{
    /// <summary>
    /// One connection to a game server at a time. Once the link is up the player's actions go
    /// through it and the protocol is set up; a link that cannot be made or that drops is
    /// reported through ConnectionLost. While interrupted, a connection that comes up is closed
    /// again and nothing is reported.
    /// </summary>
    public class ConnectionService : IConnectionService
    {
        /// <summary>
        /// The protocol version the client speaks.
        /// </summary>
        private const int ProtocolVersion = 1;

        private readonly INetworkServiceFactory _networkServiceFactory;
        private readonly IProcessActionService _processActionService;
        /// <summary>
        /// The lock guards only the swap of _networkService; readers take a local copy of the field
        /// instead.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Set by Interrupt and cleared only by ResetInterruption. While it is set, Connect does
        /// nothing, a link that comes up is dropped, and failures and losses are not reported.
        /// </summary>
        private volatile bool _interrupted;
        private INetworkService _networkService;
        private IPingController _pingController;

        public ConnectionService(INetworkServiceFactory networkServiceFactory, IProcessActionService processActionService)
        {
            _networkServiceFactory = networkServiceFactory;
            _processActionService = processActionService;
        }

        public event Action<ProtoAction> ActionSent;

        /// <summary>
        /// True when an established link dropped, false when no link could be made.
        /// </summary>
        public event Action<bool> ConnectionLost;

        public event Action Disconnected;

        public bool IsConnected
        {
            get
            {
                // A local copy keeps a concurrent DropNetworkService from nulling the field
                // between the check and the use.
                INetworkService networkService = _networkService;
                return networkService != null && networkService.IsConnected;
            }
        }

        public void Connect(string serverAddress, int port, ConnectionType connectionMethod)
        {
            if (_interrupted)
            {
                SLogger.Log(SLogger.LogComponents.Network, () => "Connecting is interrupted; no connection to " + serverAddress);
                return;
            }
            // The previous service is dropped before its events are removed, so its late callbacks
            // cannot reach the new link.
            DropNetworkService();
            INetworkService networkService = _networkServiceFactory.CreateNetworkService(connectionMethod);
            networkService.ConnectionSuccessful += NetworkServiceOnConnectionSuccessful;
            networkService.ConnectionFailed += NetworkServiceOnConnectionFailed;
            networkService.ConnectionLost += NetworkServiceOnConnectionLost;
            networkService.ActionSent += NetworkServiceOnActionSent;
            networkService.EventReceived += NetworkServiceOnEventReceived;
            networkService.Disconnected += NetworkServiceOnDisconnected;
            lock (_lock)
            {
                // The field is set before networkService.Connect, so a success raised straight
                // away passes the sender check.
                _networkService = networkService;
            }
            SLogger.Log(SLogger.LogComponents.Network, () => string.Format("Connecting to {0}:{1} ({2})", serverAddress, port, connectionMethod));
            networkService.Connect(serverAddress, port);
        }

        /// <summary>
        /// Closes the link and raises Disconnected. With clearTasks the actions not yet written
        /// are dropped; without, they are written first.
        /// </summary>
        public void Disconnect(bool clearTasks = true)
        {
            StopPingController();
            INetworkService networkService = _networkService;
            // With no link, Disconnected is raised at once. Otherwise the network service's own
            // Disconnected leads to NetworkServiceOnDisconnected, which drops the service and
            // raises it.
            if (networkService == null)
            {
                OnDisconnected();
                return;
            }
            networkService.Disconnect(clearTasks);
        }

        /// <summary>
        /// Disconnects once every action sent so far has been written.
        /// </summary>
        public void GracefulDisconnect()
        {
            INetworkService networkService = _networkService;
            if (networkService == null)
            {
                // With no link nothing is raised, unlike Disconnect.
                return;
            }
            networkService.SendingFinished += NetworkServiceOnSendingFinished;
            networkService.FinishSending();
        }

        public void StartPingController()
        {
            // Stopping the old controller first leaves only one controller subscribed after a
            // restart.
            StopPingController();
            IPingController pingController = _networkServiceFactory.CreatePingController();
            pingController.ConnectionLost += PingControllerOnConnectionLost;
            _pingController = pingController;
            pingController.Start();
        }

        public void UserActivity()
        {
            IPingController pingController = _pingController;
            if (pingController != null)
            {
                pingController.UserActivity();
            }
        }

        /// <summary>
        /// Drops a connection that is still being made.
        /// </summary>
        public void Interrupt()
        {
            _interrupted = true;
            INetworkService networkService = _networkService;
            // A link already up stays open; only an attempt still in progress is dropped, and it
            // raises no ConnectionFailed.
            if (networkService != null && !networkService.IsConnected)
            {
                DropNetworkService();
            }
        }

        public void ResetInterruption()
        {
            _interrupted = false;
        }

        private void NetworkServiceOnConnectionSuccessful(INetworkService networkService)
        {
            // Callbacks from a service already replaced or dropped are ignored.
            if (networkService != _networkService)
            {
                return;
            }
            if (_interrupted)
            {
                DropNetworkService();
                return;
            }
            // The action service receives the link first, then the Connect state, then the
            // protocol version request.
            _processActionService.InitializeNetworkService(networkService);
            _processActionService.SetGameState(GameState.Connect);
            _processActionService.SetupProtocolAction(ProtocolVersion);
        }

        private void NetworkServiceOnConnectionFailed(INetworkService networkService)
        {
            if (networkService != _networkService)
            {
                return;
            }
            DropNetworkService();
            if (!_interrupted)
            {
                // Reporting false marks a link that was never made.
                OnConnectionLost(false);
            }
        }

        private void NetworkServiceOnConnectionLost()
        {
            // This path is reached from both the network service and, through
            // PingControllerOnConnectionLost, the ping controller. It does not check the sender;
            // it stops pinging, drops the link and sets Init before reporting true.
            StopPingController();
            DropNetworkService();
            _processActionService.SetGameState(GameState.Init);
            if (!_interrupted)
            {
                OnConnectionLost(true);
            }
        }

        private void PingControllerOnConnectionLost()
        {
            NetworkServiceOnConnectionLost();
        }

        private void NetworkServiceOnDisconnected()
        {
            // Dropping the service removes its events before Disconnected is raised to listeners.
            DropNetworkService();
            _processActionService.SetGameState(GameState.Init);
            OnDisconnected();
        }

        private void NetworkServiceOnSendingFinished()
        {
            INetworkService networkService = _networkService;
            if (networkService != null)
            {
                networkService.SendingFinished -= NetworkServiceOnSendingFinished;
            }
            // Passing false lets the actions still queued be written before the link closes.
            Disconnect(false);
        }

        private void NetworkServiceOnActionSent(ProtoAction action)
        {
            Action<ProtoAction> handler = ActionSent;
            if (handler != null)
            {
                handler(action);
            }
        }

        private void NetworkServiceOnEventReceived(Model.Network.Protobuf.Event.ProtoEvent protoEvent)
        {
            IPingController pingController = _pingController;
            if (pingController != null)
            {
                // Each event from the server counts as a sign of life for the ping controller.
                pingController.UpdateEventReceivedTime();
            }
        }

        /// <summary>
        /// Forgets the current network service, closing its link without raising its events.
        /// </summary>
        private void DropNetworkService()
        {
            INetworkService networkService;
            lock (_lock)
            {
                // Swapping the field to null under the lock means only one caller gets the old
                // service to close and release.
                networkService = _networkService;
                _networkService = null;
            }
            if (networkService == null)
            {
                return;
            }
            // Events are removed before CloseConnection, so closing the link raises nothing back
            // into this class.
            networkService.ConnectionSuccessful -= NetworkServiceOnConnectionSuccessful;
            networkService.ConnectionFailed -= NetworkServiceOnConnectionFailed;
            networkService.ConnectionLost -= NetworkServiceOnConnectionLost;
            networkService.ActionSent -= NetworkServiceOnActionSent;
            networkService.EventReceived -= NetworkServiceOnEventReceived;
            networkService.Disconnected -= NetworkServiceOnDisconnected;
            networkService.SendingFinished -= NetworkServiceOnSendingFinished;
            networkService.CloseConnection();
            _networkServiceFactory.Release(networkService);
        }

        private void StopPingController()
        {
            IPingController pingController = _pingController;
            // The field is cleared before the release, so UserActivity and later stops no longer
            // reach the released controller.
            _pingController = null;
            if (pingController != null)
            {
                pingController.ConnectionLost -= PingControllerOnConnectionLost;
                _networkServiceFactory.Release(pingController);
            }
        }

        private void OnConnectionLost(bool wasConnected)
        {
            Action<bool> handler = ConnectionLost;
            if (handler != null)
            {
                handler(wasConnected);
            }
        }

        private void OnDisconnected()
        {
            Action handler = Disconnected;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
