/*
 * Reads server events on a background thread and, once a benchmark replay starts, switches to
 * feeding recorded server data instead of the live stream. Start requires a stream, creates the
 * replay benchmark, subscribes to its start and finish events and runs ServerRead, which parses
 * the live stream. When the benchmark starts, StartReplay aborts that thread and runs Read, which
 * pulls recorded buffers from the benchmark and parses them one at a time. Both loops queue each
 * event on the thread controller and then raise EventReceived. The benchmark's finish event aborts
 * the replay thread and empties the pending queue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Planet.Controller;
using Planet.Model.Network.Protobuf;
using Planet.Model.Network.Protobuf.Event;
using Planet.Service.Benchmark;
using Planet.Tools;
using protocol;
using Uniject;
using Uniject.Interface;
using TaskType = Planet.Enums.Thread.TaskType;

namespace Planet.Service.Network
{
    public class BenchmarkNetworkReaderReplay : INetworkReader
    {
        private readonly IGenericFactory<IBenchmark> _benchmarkFactory;
        private readonly IProcessEventService _processEventService;
        private readonly IProtoEventParser _protoEventParser;
        private readonly IThreadController _threadController;

        private IBenchmarkReplay _benchmark;
        private Stream _stream;
        private Thread _thread;
        /// <summary>
        /// Holds buffers fetched from the benchmark but not yet parsed; Read parses one per outer
        /// pass, so a batch of three takes three passes.
        /// </summary>
        private readonly Queue<BenchmarkData> _events = new Queue<BenchmarkData>();
        private bool _shouldRun = true;

        public BenchmarkNetworkReaderReplay(IProtoEventParser protoEventParser, IThreadController threadController,
            IProcessEventService processEventService, IGenericFactory<IBenchmark> benchmarkFactory)
        {
            _protoEventParser = protoEventParser;
            _threadController = threadController;
            _processEventService = processEventService;
            _benchmarkFactory = benchmarkFactory;
        }

        public IList<IReleasable> Release()
        {
            Stop();
            EventReceived = null;
            IOFailed = null;
            return null;
        }

        private void Read()
        {
            while (_shouldRun)
            {
                ProtoEvent protoEvent = null;
                try
                {
                    // Polls the benchmark until at least one buffer is queued or the run flag
                    // drops; if the flag drops first, protoEvent stays null and the log below
                    // reports an unparsed event.
                    while (_shouldRun)
                    {
                        List<BenchmarkData> events = _benchmark.GetCurrentServerData();
                        if (events != null)
                        {
                            foreach (BenchmarkData fastData in events)
                            {
                                _events.Enqueue(fastData);
                            }
                        }
                        if (_events.Count > 0)
                        {
                            BenchmarkData data = _events.Dequeue();
                            using (MemoryStream ms = new MemoryStream(data.Buffer))
                            {
                                protoEvent = _protoEventParser.Parse(ms);
                            }
                            break;
                        }
                    }

                    if (protoEvent != null)
                    {
                        _threadController.AddTask(() =>
                        {
                            protoEvent.ProcessEvent(_processEventService);
                            // The finish check runs inside the queued task, so Finish is called
                            // only after the finish message itself has been processed.
                            if (protoEvent.Message.type == pMessage.Type.RECORD_TELEPORT_FINISH_ACTION)
                            {
                                _benchmark.Finish();
                            }
                        }, protoEvent.EventPriority, protoEvent.TaskType, false);
                    }
                }
                catch (ThreadAbortException e)
                {
                    // Aborts come from StartReplay, the finish handler and Stop; the runtime
                    // re-raises a ThreadAbortException at the end of this block, so the thread
                    // still ends after logging.
                    SLogger.LogForcibly("Catch threadAbortException: " + e);
                }
                catch (IOException e)
                {
                    // IO errors are only logged, and the loop carries on with its next pass.
                    SLogger.LogForcibly("Catch IOException: " + e);
                }
                catch (Exception e)
                {
                    // Any other error ends reading: IOFailed is raised, and Stop unsubscribes from
                    // the benchmark and aborts _thread, which here is the current thread.
                    SLogger.LogForcibly("Catch Exception: " + e);
                    if (IOFailed != null)
                    {
                        IOFailed();
                    }
                    Stop();
                }

                try
                {
                    if (protoEvent != null)
                    {
                        Action<ProtoEvent> handler = EventReceived;
                        if (handler != null)
                        {
                            handler(protoEvent);
                        }
                    }
                    else
                    {
                        SLogger.LogError(SLogger.LogComponents.Network, "Couldn't parse event");
                    }
                }
                catch (Exception ex)
                {
                    SLogger.LogException(SLogger.LogComponents.Network, ex);
                }
            }
        }

        /// <summary>
        /// Works like the recording reader without recording: it parses the live stream until Stop
        /// nulls it or the run flag drops.
        /// </summary>
        private void ServerRead()
        {
            while (_shouldRun)
            {
                ProtoEvent protoEvent = null;
                try
                {
                    if (_stream == null)
                    {
                        break;
                    }
                    protoEvent = _protoEventParser.Parse(_stream);

                    if (protoEvent != null)
                    {
                        _threadController.AddTask(() => { protoEvent.ProcessEvent(_processEventService); },
                            protoEvent.EventPriority, protoEvent.TaskType, false);
                    }
                }
                catch (ThreadAbortException e)
                {
                    SLogger.LogForcibly("Catch threadAbortException: " + e);
                }
                catch (IOException e)
                {
                    SLogger.LogForcibly("Catch IOException: " + e);
                }
                catch (Exception e)
                {
                    SLogger.LogForcibly("Catch Exception: " + e);
                    if (IOFailed != null)
                    {
                        IOFailed();
                    }
                    Stop();
                }

                try
                {
                    if (protoEvent != null)
                    {
                        Action<ProtoEvent> handler = EventReceived;
                        if (handler != null)
                        {
                            handler(protoEvent);
                        }
                    }
                    else
                    {
                        SLogger.LogError(SLogger.LogComponents.Network, "Couldn't parse event");
                    }
                }
                catch (Exception ex)
                {
                    SLogger.LogException(SLogger.LogComponents.Network, ex);
                }
            }
        }

        /// <summary>
        /// Raised by the benchmark's start event and relies on the thread that Start created. The
        /// run flag is set back to true after the abort so the new Read loop runs.
        /// </summary>
        public void StartReplay()
        {
            if (_thread.IsAlive)
            {
                _thread.Abort();
            }
            _shouldRun = true;
            _thread = new Thread(Read);
            _thread.Start();
            SLogger.LogForcibly("Start Benchmark");
        }

        public void Start()
        {
            if (_stream == null)
            {
                throw new Exception("NetworkReader (stream not initialize)");
            }
            SLogger.LogForcibly("Start and enable Replay");
            _benchmark = (IBenchmarkReplay)_benchmarkFactory.Create();
            // Both subscriptions are removed again in Stop.
            _benchmark.BenchmarkStart += StartReplay;
            _benchmark.BenchmarkFinish += BenchmarkOnBenchmarkFinish;
            _shouldRun = true;
            _thread = new Thread(ServerRead);
            _thread.Start();
        }

        private void BenchmarkOnBenchmarkFinish()
        {
            SLogger.LogForcibly("Finish Benchmark");
            // The flag is cleared as well as the thread aborted, so the loop stops either way;
            // clearing _events drops recorded buffers that were fetched but not parsed.
            if (_thread.IsAlive)
            {
                _shouldRun = false;
                _thread.Abort();
            }
            _events.Clear();
        }

        /// <summary>
        /// Assumes Start has run, since it uses the benchmark and the thread that Start creates.
        /// </summary>
        public void Stop()
        {
            SLogger.LogForcibly("Stop and disable Replay");
            _benchmark.BenchmarkStart -= StartReplay;
            _benchmark.BenchmarkFinish -= BenchmarkOnBenchmarkFinish;
            _thread.Abort();
            _shouldRun = false;
            _stream = null;
        }

        public void SetStream(Stream stream)
        {
            _stream = stream;
        }

        public event Action IOFailed;
        public event Action<ProtoEvent> EventReceived;
    }
}
