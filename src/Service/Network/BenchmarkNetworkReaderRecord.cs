/*
 * Reads server events from a stream on a background thread, hands each one to the thread
 * controller for processing and to EventReceived listeners, and records the raw messages of a
 * teleport into a benchmark record. Recording switches on at a RECORD_INIT_TELEPORT_EVENT and off
 * at a RECORD_TELEPORT_FINISH_ACTION, which also finishes the record. SetStream must be called
 * before Start. Stop clears the run flag and the stream, so the reader loop exits on its next
 * pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Planet.Controller;
using Planet.Enums.Thread;
using Planet.Model.Network.Protobuf;
using Planet.Model.Network.Protobuf.Event;
using Planet.Service.Benchmark;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;
using Uniject;
using Uniject.Interface;
using TaskType = Planet.Enums.Thread.TaskType;

namespace Planet.Service.Network
{
    public class BenchmarkNetworkReaderRecord : INetworkReader
    {
        private readonly IGenericFactory<IBenchmark> _benchmarkFactory;
        private readonly IProcessEventService _processEventService;
        private readonly IProtoEventParser _protoEventParser;
        private readonly IThreadController _threadController;

        private IBenchmarkRecord _benchmarkRecord;
        /// <summary>
        /// True from the init-teleport event until the teleport-finish message; it decides whether
        /// TryWrite records.
        /// </summary>
        private bool _isNeedWrite;
        private Stream _stream;
        private Thread _thread;

        private readonly WrldSerializer _wrldSerializer = new WrldSerializer();
        private bool _shouldRun = true;

        public BenchmarkNetworkReaderRecord(IProtoEventParser protoEventParser, IThreadController threadController,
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
                    // Stop nulls the stream, which is how the loop notices a stop between reads.
                    if (_stream == null)
                    {
                        break;
                    }
                    // Recording happens first, then processing is queued, and EventReceived fires
                    // last in the block below.
                    protoEvent = _protoEventParser.Parse(_stream);
                    TryWrite(protoEvent);
                    if (protoEvent != null)
                    {
                        _threadController.AddTask(() => { protoEvent.ProcessEvent(_processEventService); },
                            protoEvent.EventPriority, protoEvent.TaskType, false);
                    }
                }
                catch
                {
                    // Any failure in parsing, recording or queuing ends the reader: listeners get
                    // IOFailed, then Stop clears the stream and the run flag. The block below then
                    // logs the missing event and the loop exits.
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
                        // Also reached when Parse returns null without throwing; the loop then
                        // keeps reading.
                        SLogger.LogError(SLogger.LogComponents.Network, "Couldn't parse event");
                    }
                }
                catch (Exception ex)
                {
                    SLogger.LogException(SLogger.LogComponents.Network, ex);
                }
            }
        }

        protected void TryWrite(ProtoEvent protoEvent)
        {
            if (protoEvent == null) return;
            // The flag is set before the write check, so the init event itself is the first
            // message recorded.
            if (protoEvent.Message.type == pMessage.Type.RECORD_INIT_TELEPORT_EVENT)
            {
                _isNeedWrite = true;
            }
            if (_isNeedWrite && _benchmarkRecord != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // Each message is written with a 4-byte big-endian length prefix and then
                    // copied out of the memory stream into an array of exactly that length.
                    _wrldSerializer.SerializeWithLengthPrefix(ms, protoEvent.Message, typeof(pMessage), ProtoBuf.PrefixStyle.Fixed32BigEndian, 0);
                    ms.Position = 0;
                    byte[] data = new byte[ms.Length];
                    ms.Read(data, 0, data.Length);
                    if (protoEvent.Message.type == pMessage.Type.CHUNK_DATA_EVENT)
                    {
                        // Chunk data events are recorded together with their x and z chunk
                        // position; every other type goes in as a plain server event.
                        Vector2i position = new Vector2i(protoEvent.Message.chunk_data_event.chunk_position.x, protoEvent.Message.chunk_data_event.chunk_position.z);
                        _benchmarkRecord.RecordChunkDataEvent(data, position);
                    }
                    else
                    {
                        _benchmarkRecord.RecordServerEvent(data);
                    }
                }
            }
            // Checked after the write, so the finish message is recorded before recording stops.
            if (protoEvent.Message.type == pMessage.Type.RECORD_TELEPORT_FINISH_ACTION)
            {
                _isNeedWrite = false;
                _benchmarkRecord.Finish();
            }
        }

        public void Start()
        {
            if (_stream == null)
            {
                throw new Exception("NetworkReader (stream not initialize)");
            }

            // A new record is created on every Start; the cast throws InvalidCastException if the
            // factory returns something that is not an IBenchmarkRecord.
            _benchmarkRecord = (IBenchmarkRecord)_benchmarkFactory.Create();
            _shouldRun = true;
            _thread = new Thread(Read);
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

        public event Action IOFailed;
        public event Action<ProtoEvent> EventReceived;
    }
}
