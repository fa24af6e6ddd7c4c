/*
 * Lower-level connection contract whose Connect takes an explicit address, port and
 * ConnectionType, the enum INetworkServiceFactory also uses.
 */
using System;
using Planet.Enums;

namespace Planet.Service.Network
{
    public interface IConnectionService
    {
        event Action<ProtoAction> ActionSent;
        event Action<bool> ConnectionLost;
        event Action Disconnected;

        bool IsConnected { get; }

        void Connect(string serverAddress, int port, ConnectionType connectionMethod);
        /// <summary>
        /// clearTasks defaults to true, so a plain call passes true.
        /// </summary>
        void Disconnect(bool clearTasks = true);
        void GracefulDisconnect();
        void StartPingController();
        void UserActivity();
        void Interrupt();
        void ResetInterruption();
    }
}
