/*
 * Sends client actions to a stream from a background thread and uses the action types that pass
 * through to drive a benchmark. Send queues an action under a lock, marks Sending and signals the
 * writer thread. The thread drains the queue, serializes each action and raises ActionSent, then
 * clears Sending and waits for the next signal. In replay mode the init-teleport action starts the
 * benchmark and from then on nothing is written to the stream; chunk subscriptions become chunk
 * loads on the replay, and the init-construction action finishes it. In record mode the init
 * action only starts the benchmark.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Planet.Service.Benchmark;
using Planet.Tools;
using protocol;
using Uniject;
using Uniject.Interface;

namespace Planet.Service.Network
{
    public class BenchmarkNetworkWriter : INetworkWriter
    {
        private readonly IGenericFactory<IBenchmark> _benchmarkFactory;
        private IBenchmark _benchmark;
        /// <summary>
        /// Set only in replay mode and never cleared here, so once a replay starts every later
        /// action is kept off the stream.
        /// </summary>
        private bool _isBenchmarkRun;
        /// <summary>
        /// True when the factory returned a BenchmarkReplay; set in Start.
        /// </summary>
        private bool _isReplay;
        private Stream _stream;
        private Thread _thread;

        private readonly Queue<ProtoAction> _queue = new Queue<ProtoAction>();
        /// <summary>
        /// Auto-reset: a Set made while the thread is still draining stays pending, so the next
        /// WaitOne returns at once instead of missing that action.
        /// </summary>
        private readonly AutoResetEvent _waitSync = new AutoResetEvent(false);

        private bool _shouldRun = true;

        public BenchmarkNetworkWriter(IGenericFactory<IBenchmark> benchmarkFactory)
        {
            _benchmarkFactory = benchmarkFactory;
        }

        public IList<IReleasable> Release()
        {
            Stop();
            ActionSent = null;
            IOFailed = null;
            return null;
        }

        private void Write()
        {
            while (_shouldRun)
            {
                while (_queue.Count > 0)
                {
                    if (_shouldRun == false)
                    {
                        return;
                    }
                    try
                    {
                        ProtoAction action;
                        lock (_queue)
                        {
                            action = _queue.Dequeue();
                        }
                        // A null action is treated as a write failure and handled by the catch
                        // below.
                        if (action == null)
                        {
                            SLogger.LogError("Action is null");
                            throw new Exception("Action is null");
                        }
                        if (_isReplay)
                        {
                            if (action.ProtoActionType == pMessage.Type.RECORD_TELEPORT_INIT_ACTION)
                            {
                                _benchmark.Start();
                                // Set before the send check, so the init action itself is not
                                // written.
                                _isBenchmarkRun = true;
                            }
                            if (action.ProtoActionType == pMessage.Type.SUBSCRIBE_CHUNKS_ACTION)
                            {
                                foreach (pChunkPosition position in action.Msg.subscribe_chunks_action.chunk_positions)
                                {
                                    ((IBenchmarkReplay)_benchmark).LoadChunk(
                                        new Planet.Tools.Map.Vector2i(position.x, position.z));
                                }
                            }
                            if (action.ProtoActionType == pMessage.Type.RECORD_TELEPORT_INIT_CONSTRUCTION_ACTION)
                            {
                                _benchmark.Finish();
                            }
                        }
                        else
                        {
                            if (action.ProtoActionType == pMessage.Type.RECORD_TELEPORT_INIT_ACTION)
                            {
                                _benchmark.Start();
                            }
                        }
                        if (!_isBenchmarkRun)
                        {
                            action.Serialize(_stream);
                            if (ActionSent != null)
                            {
                                ActionSent(action);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure ends the writer: IOFailed is raised and Stop clears the
                        // queue, so actions still waiting are dropped.
                        SLogger.LogError(e.ToString());
                        if (IOFailed != null)
                        {
                            IOFailed();
                        }
                        Stop();
                    }
                }
                Sending = false;
                _waitSync.WaitOne();
            }
        }

        public void Start()
        {
            if (_stream == null)
            {
                throw new Exception("NetworkWriter (stream not initialize)");
            }

            _benchmark = _benchmarkFactory.Create();
            _isReplay = _benchmark is BenchmarkReplay;
            _shouldRun = true;
            _thread = new Thread(Write);
            _thread.Start();
        }

        public void Stop()
        {
            _shouldRun = false;
            lock (_queue)
            {
                _queue.Clear();
            }
            // Wakes a waiting writer thread so it sees the cleared flag and returns.
            _waitSync.Set();
            _stream = null;
        }

        public void SetStream(Stream stream)
        {
            _stream = stream;
        }

        public event Action IOFailed;
        public event Action<ProtoAction> ActionSent;

        public bool Sending
        {
            get;
            private set;
        }

        public void Send(ProtoAction action)
        {
            Sending = true;
            lock (_queue)
            {
                _queue.Enqueue(action);
            }
            _waitSync.Set();
        }
    }
}
