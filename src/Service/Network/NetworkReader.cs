/*
 * Call SetStream before Start, which throws if no stream is set. Stop clears the run flag and the
 * stream, so the loop ends at its next check rather than being interrupted. Each pass parses one
 * event, queues its processing on the thread controller, then calls EventReceived on the reader
 * thread itself. Release stops the reader and drops every subscriber to both events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Planet.Controller;
using Planet.Model.Network.Protobuf;
using Planet.Model.Network.Protobuf.Event;
using Planet.Tools;
using Uniject.Interface;

namespace Planet.Service.Network
{
    /// <summary>
    /// Reads the server's events from the connection on a thread of its own. Each event is queued
    /// on the thread controller to be processed, then reported through EventReceived; a failed
    /// read stops the reader and raises IOFailed.
    /// </summary>
    public class NetworkReader : INetworkReader
    {
        private readonly IProcessEventService _processEventService;
        private readonly IProtoEventParser _protoEventParser;
        private readonly IThreadController _threadController;

        /// <summary>
        /// Stop writes this from any thread and the loop reads it. It is volatile so the loop sees
        /// the change without a lock.
        /// </summary>
        private volatile bool _shouldRun;
        /// <summary>
        /// Stop sets this to null. The loop copies it into a local once per pass, so Parse never
        /// sees a null that is set partway through a pass.
        /// </summary>
        private volatile Stream _stream;
        private Thread _thread;

        public NetworkReader(IProtoEventParser protoEventParser, IThreadController threadController,
            IProcessEventService processEventService)
        {
            _protoEventParser = protoEventParser;
            _threadController = threadController;
            _processEventService = processEventService;
        }

        public event Action IOFailed;
        public event Action<ProtoEvent> EventReceived;

        public IList<IReleasable> Release()
        {
            Stop();
            EventReceived = null;
            IOFailed = null;
            return null;
        }

        public void Start()
        {
            if (_stream == null)
            {
                throw new Exception("NetworkReader (stream not initialize)");
            }
            _shouldRun = true;
            // A background thread does not keep the process alive at exit.
            _thread = new Thread(Read) {IsBackground = true, Name = "NetworkReader"};
            _thread.Start();
        }

        public void Stop()
        {
            _shouldRun = false;
            _stream = null;
        }

        public void SetStream(Stream stream)
        {
            _stream = stream;
        }

        private void Read()
        {
            while (_shouldRun)
            {
                Stream stream = _stream;
                if (stream == null)
                {
                    break;
                }
                ProtoEvent protoEvent;
                try
                {
                    protoEvent = _protoEventParser.Parse(stream);
                }
                catch (Exception e)
                {
                    // A read that fails after Stop is the closing of the connection, not a fault.
                    if (_shouldRun)
                    {
                        SLogger.LogWarning(SLogger.LogComponents.Network, () => "NetworkReader: read failed", e);
                        // Stop runs first, so the reader has already stopped when the IOFailed
                        // handlers run.
                        Stop();
                        // The local copy keeps an unsubscribe on another thread, such as Release,
                        // from nulling the event between the check and the call.
                        Action failed = IOFailed;
                        if (failed != null)
                        {
                            failed();
                        }
                    }
                    break;
                }
                // A null result is logged and skipped, and the loop goes on to the next read.
                if (protoEvent == null)
                {
                    SLogger.LogError(SLogger.LogComponents.Network, "Couldn't parse event");
                    continue;
                }
                // Processing is queued with the event's own priority and task type, so the
                // EventReceived call below may run before the event has been processed.
                _threadController.AddTask(() => protoEvent.ProcessEvent(_processEventService),
                    protoEvent.EventPriority, protoEvent.TaskType, false);
                // A subscriber that throws is logged and does not stop the reader.
                try
                {
                    Action<ProtoEvent> handler = EventReceived;
                    if (handler != null)
                    {
                        handler(protoEvent);
                    }
                }
                catch (Exception ex)
                {
                    SLogger.LogException(SLogger.LogComponents.Network, ex);
                }
            }
        }
    }
}
