/*
 * Socket-level contract: connect by host and port, send ProtoAction values, and raise events for
 * success, failure, loss, sent actions and received events. ConnectionSuccessful and
 * ConnectionFailed pass the service instance itself, so one handler can tell several instances
 * apart.
 */
using System;
using Planet.Model.Network.Protobuf.Event;
using Uniject.Interface;

namespace Planet.Service.Network
{
    public interface INetworkService : IReleasable
    {
        void Connect(string host, int port);
        void Disconnect(bool clearTasks = true);
        void FinishSending();
        void SendAction(ProtoAction protoAction);
        
        bool IsConnected { get; }
        /// <summary>
        /// Exposes the socket only as an int handle.
        /// </summary>
        int SocketHandle { get; }

        void CloseSocket();

        event Action ConnectionLost;
        event Action<INetworkService> ConnectionSuccessful;
        event Action<INetworkService> ConnectionFailed;
        event Action<ProtoAction> ActionSent;
        event Action<ProtoEvent> EventReceived;
        event Action SendingFinished;
        event Action Disconnected;
        void CloseConnection();
    }
}
