/*
 * Keeps one TCP connection to a game server and passes traffic between it and the reader and
 * writer it was given. Connect returns at once, and ConnectWorker opens the socket on its own
 * thread, gives the stream to the reader and writer, starts them and then reports the result.
 * Events from the reader and actions from the writer are passed on as EventReceived and
 * ActionSent, and an I/O failure from either closes the connection once. _isConnected and _client
 * are shared by the connect thread, the reader and writer callbacks and the callers.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Planet.Model.Network.Protobuf.Event;
using Planet.Tools;
using Uniject.Interface;

namespace Planet.Service.Network
{
    /// <summary>
    /// A connection to a game server over TCP. Connect works on a thread of its own and reports
    /// ConnectionSuccessful or ConnectionFailed; the reader and writer then carry events and
    /// actions, and a failed read or write is reported as ConnectionLost. Timeouts are in
    /// milliseconds, 0 meaning none.
    /// </summary>
    public class TCPNetworkService : INetworkService
    {
        private readonly int _connectTimeout;
        private readonly int _recvTimeout;
        private readonly int _sendTimeout;
        private readonly INetworkReader _reader;
        private readonly INetworkWriter _writer;
        /// <summary>
        /// Guards only the read and replacement of _client, so the connect thread's store and
        /// CloseSocket's swap to null cannot interleave.
        /// </summary>
        private readonly object _lock = new object();

        private TcpClient _client;
        /// <summary>
        /// Volatile because it is set on the connect thread and by CloseConnection, and read by
        /// SendAction, the wait loops and OnIOFailed on other threads.
        /// </summary>
        private volatile bool _isConnected;

        public TCPNetworkService(INetworkReader reader, INetworkWriter writer, int connectTimeout, int recvTimeout,
            int sendTimeout)
        {
            _reader = reader;
            _writer = writer;
            _connectTimeout = connectTimeout;
            _recvTimeout = recvTimeout;
            _sendTimeout = sendTimeout;
            _reader.EventReceived += ReaderOnEventReceived;
            _reader.IOFailed += OnIOFailed;
            _writer.ActionSent += WriterOnActionSent;
            _writer.IOFailed += OnIOFailed;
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
            get { return _isConnected; }
        }

        public int SocketHandle
        {
            get
            {
                // Read into a local so that a CloseSocket on another thread cannot null the field
                // between the check and the use; -1 means there is no socket.
                TcpClient client = _client;
                return client == null ? -1 : client.Client.Handle.ToInt32();
            }
        }

        public void Connect(string host, int port)
        {
            // The result arrives later as ConnectionSuccessful or ConnectionFailed, raised on this
            // background thread and not on the caller's.
            new Thread(() => ConnectWorker(host, port)) {IsBackground = true, Name = "TCPConnect"}.Start();
        }

        public void SendAction(ProtoAction protoAction)
        {
            // Actions sent before the connect completes or after the connection closes are logged
            // and discarded, not queued.
            if (!_isConnected)
            {
                SLogger.LogWarning(SLogger.LogComponents.Network, () => "Not connected; dropped " + protoAction.ProtoActionType);
                return;
            }
            _writer.Send(protoAction);
        }

        /// <summary>
        /// Raises SendingFinished once every action sent so far has been written.
        /// </summary>
        public void FinishSending()
        {
            new Thread(() =>
            {
                // Polls every 10 ms and also stops when the connection drops, so SendingFinished
                // is raised even if the writer was still busy then.
                while (_isConnected && _writer.Sending)
                {
                    Thread.Sleep(10);
                }
                Action handler = SendingFinished;
                if (handler != null)
                {
                    handler();
                }
            }) {IsBackground = true, Name = "TCPFinishSending"}.Start();
        }

        /// <summary>
        /// Closes the connection and raises Disconnected. Unless clearTasks is set, the actions
        /// still waiting are written first.
        /// </summary>
        public void Disconnect(bool clearTasks = true)
        {
            if (!clearTasks)
            {
                // This wait runs on the caller's thread and blocks it until the writer is idle or
                // the connection is lost.
                while (_isConnected && _writer.Sending)
                {
                    Thread.Sleep(10);
                }
            }
            CloseConnection();
            Action handler = Disconnected;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Stops the reader and writer and closes the socket, without raising any event.
        /// </summary>
        public void CloseConnection()
        {
            // Cleared first so that an IOFailed reported after this point is ignored by OnIOFailed
            // and does not raise ConnectionLost.
            _isConnected = false;
            _reader.Stop();
            _writer.Stop();
            CloseSocket();
        }

        public void CloseSocket()
        {
            TcpClient client;
            // Only one of several concurrent callers gets the client to close; the later ones find
            // null and do nothing.
            lock (_lock)
            {
                client = _client;
                _client = null;
            }
            if (client != null)
            {
                client.Close();
            }
        }

        public IList<IReleasable> Release()
        {
            CloseConnection();
            _reader.EventReceived -= ReaderOnEventReceived;
            _reader.IOFailed -= OnIOFailed;
            _writer.ActionSent -= WriterOnActionSent;
            _writer.IOFailed -= OnIOFailed;
            ConnectionLost = null;
            ConnectionSuccessful = null;
            ConnectionFailed = null;
            ActionSent = null;
            EventReceived = null;
            SendingFinished = null;
            Disconnected = null;
            return new List<IReleasable> {_reader, _writer};
        }

        private void ConnectWorker(string host, int port)
        {
            var client = new TcpClient {NoDelay = true, ReceiveTimeout = _recvTimeout, SendTimeout = _sendTimeout};
            try
            {
                IAsyncResult result = client.BeginConnect(host, port, null, null);
                // A connect timeout of 0 or less waits without limit. With 5000 the wait gives up
                // after 5 s, and the TimeoutException goes to the catch below like any other
                // connect error.
                if (!result.AsyncWaitHandle.WaitOne(_connectTimeout > 0 ? _connectTimeout : Timeout.Infinite))
                {
                    throw new TimeoutException(string.Format("No connection to {0}:{1} in {2} ms", host, port, _connectTimeout));
                }
                // EndConnect rethrows any error from the attempt, such as a refused connection, so
                // that error also ends up in the catch.
                client.EndConnect(result);
            }
            catch (Exception e)
            {
                // Closed here because this client was never stored in _client, so CloseSocket
                // would not reach it.
                client.Close();
                SLogger.LogWarning(SLogger.LogComponents.Network, () => string.Format("Connecting to {0}:{1} failed", host, port), e);
                Action<INetworkService> failed = ConnectionFailed;
                if (failed != null)
                {
                    failed(this);
                }
                return;
            }
            lock (_lock)
            {
                _client = client;
            }
            NetworkStream stream = client.GetStream();
            _reader.SetStream(stream);
            _writer.SetStream(stream);
            // Set before the writer and reader start, so an IOFailed they raise right away passes
            // OnIOFailed's guard.
            _isConnected = true;
            _writer.Start();
            _reader.Start();
            SLogger.Log(SLogger.LogComponents.Network, () => string.Format("Connected to {0}:{1}", host, port));
            Action<INetworkService> handler = ConnectionSuccessful;
            if (handler != null)
            {
                handler(this);
            }
        }

        private void OnIOFailed()
        {
            // Only the first failure while connected raises ConnectionLost. A later failure from
            // the other of the reader and writer, or one after Disconnect, returns here.
            if (!_isConnected)
            {
                return;
            }
            CloseConnection();
            Action handler = ConnectionLost;
            if (handler != null)
            {
                handler();
            }
        }

        private void ReaderOnEventReceived(ProtoEvent protoEvent)
        {
            Action<ProtoEvent> handler = EventReceived;
            if (handler != null)
            {
                handler(protoEvent);
            }
        }

        private void WriterOnActionSent(ProtoAction action)
        {
            Action<ProtoAction> handler = ActionSent;
            if (handler != null)
            {
                handler(action);
            }
        }
    }
}
