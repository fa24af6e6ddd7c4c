/*
 * Implements the same network service interface as TCPNetworkService but never opens a connection.
 * Connect still answers on a background thread, so callers get ConnectionFailed asynchronously,
 * just as for a failed TCP attempt. IsConnected is always false and SocketHandle is always -1, and
 * each action passed to SendAction is logged and dropped.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Planet.Model.Network.Protobuf.Event;
using Planet.Tools;
using Uniject.Interface;

namespace Planet.Service.Network
{
    /// <summary>
    /// A connection to a game server over UDT, the reliable protocol on top of UDP. It holds no
    /// UDT transport: every attempt to connect fails.
    /// </summary>
    public class UDTNetworkService : INetworkService
    {
        /// <summary>
        /// Used only in the log message that Connect writes.
        /// </summary>
        private readonly int _connectTimeout;

        public UDTNetworkService(int connectTimeout, int recvTimeout, int sendTimeout)
        {
            _connectTimeout = connectTimeout;
        }

        public event Action ConnectionLost;
        public event Action<INetworkService> ConnectionSuccessful;
        public event Action<INetworkService> ConnectionFailed;
        public event Action<ProtoAction> ActionSent;
        public event Action<ProtoEvent> EventReceived;
        public event Action SendingFinished;
        public event Action Disconnected;

        public bool IsConnected
        {
            get { return false; }
        }

        public int SocketHandle
        {
            get { return -1; }
        }

        public void Connect(string host, int port)
        {
            new Thread(() =>
            {
                SLogger.LogWarning(SLogger.LogComponents.Network,
                    () => string.Format("No UDT transport: {0}:{1} not reached (timeout {2} ms)", host, port, _connectTimeout));
                Action<INetworkService> failed = ConnectionFailed;
                if (failed != null)
                {
                    failed(this);
                }
            }) {IsBackground = true, Name = "UDTConnect"}.Start();
        }

        public void SendAction(ProtoAction protoAction)
        {
            SLogger.LogWarning(SLogger.LogComponents.Network, () => "Not connected; dropped " + protoAction.ProtoActionType);
        }

        public void FinishSending()
        {
            // Raised at once on the caller's thread, since no action can be waiting to be written.
            Action handler = SendingFinished;
            if (handler != null)
            {
                handler();
            }
        }

        public void Disconnect(bool clearTasks = true)
        {
            // Raised even though nothing was ever connected, so subscribers waiting for it still
            // get called.
            Action handler = Disconnected;
            if (handler != null)
            {
                handler();
            }
        }

        public void CloseConnection()
        {
        }

        public void CloseSocket()
        {
        }

        public IList<IReleasable> Release()
        {
            // Drops every subscriber, then returns null instead of a list, since there is no
            // reader or writer to hand back.
            ConnectionLost = null;
            ConnectionSuccessful = null;
            ConnectionFailed = null;
            ActionSent = null;
            EventReceived = null;
            SendingFinished = null;
            Disconnected = null;
            return null;
        }
    }
}
