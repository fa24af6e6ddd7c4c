/*
 * Send only enqueues under a lock and signals. The writer thread drains the whole queue,
 * serializing and flushing each action in turn, then waits for the next signal. SetStream must be
 * called before Start. Stop clears the flag, empties the queue and wakes the writer, so queued
 * actions not yet written are dropped. The Sending flag is shared across threads: Send sets it,
 * and the writer clears it when it finds the queue empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Planet.Tools;
using Uniject.Interface;

namespace Planet.Service.Network
{
    /// <summary>
    /// Writes player actions to the connection, in the order they were sent, on a thread of its
    /// own. Each written action is reported through ActionSent; a failed write stops the writer
    /// and raises IOFailed.
    /// </summary>
    public class NetworkWriter : INetworkWriter
    {
        private readonly Queue<ProtoAction> _queue = new Queue<ProtoAction>();
        /// <summary>
        /// An auto-reset event stays signaled until a wait consumes it. So a Send that lands after
        /// the drain but before WaitOne is not missed.
        /// </summary>
        private readonly AutoResetEvent _waitSync = new AutoResetEvent(false);

        private volatile bool _shouldRun;
        private volatile Stream _stream;
        private Thread _thread;

        public event Action IOFailed;
        public event Action<ProtoAction> ActionSent;

        /// <summary>
        /// True from a Send until the queue has been written out.
        /// </summary>
        public bool Sending { get; private set; }

        public IList<IReleasable> Release()
        {
            Stop();
            ActionSent = null;
            IOFailed = null;
            return null;
        }

        public void Start()
        {
            if (_stream == null)
            {
                throw new Exception("NetworkWriter (stream not initialize)");
            }
            _shouldRun = true;
            _thread = new Thread(Write) {IsBackground = true, Name = "NetworkWriter"};
            _thread.Start();
        }

        public void Stop()
        {
            _shouldRun = false;
            lock (_queue)
            {
                _queue.Clear();
            }
            // Setting the event after the clear wakes a waiting writer, so it can see the cleared
            // flag and return.
            _waitSync.Set();
            _stream = null;
        }

        public void SetStream(Stream stream)
        {
            _stream = stream;
        }

        public void Send(ProtoAction action)
        {
            lock (_queue)
            {
                // This is set inside the same lock as the enqueue, so the writer cannot find an
                // empty queue and clear the flag in between.
                Sending = true;
                _queue.Enqueue(action);
            }
            _waitSync.Set();
        }

        private void Write()
        {
            while (_shouldRun)
            {
                while (true)
                {
                    ProtoAction action;
                    lock (_queue)
                    {
                        if (_queue.Count == 0)
                        {
                            Sending = false;
                            break;
                        }
                        action = _queue.Dequeue();
                    }
                    Stream stream = _stream;
                    // An action dequeued after Stop is dropped without being written.
                    if (!_shouldRun || stream == null)
                    {
                        return;
                    }
                    try
                    {
                        action.Serialize(stream);
                        // Flushing after each action sends it out before the next one is taken
                        // from the queue.
                        stream.Flush();
                    }
                    catch (Exception e)
                    {
                        SLogger.LogWarning(SLogger.LogComponents.Network, () => "NetworkWriter: write failed", e);
                        // Stop also empties the queue, so every action behind the failed one is
                        // dropped.
                        Stop();
                        Action failed = IOFailed;
                        if (failed != null)
                        {
                            failed();
                        }
                        return;
                    }
                    Action<ProtoAction> handler = ActionSent;
                    if (handler != null)
                    {
                        handler(action);
                    }
                }
                _waitSync.WaitOne();
            }
        }
    }
}
