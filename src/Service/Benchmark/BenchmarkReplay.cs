namespace Planet.Service.Benchmark
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using Planet.Tools;
    using Planet.Tools.Map;

    /// <summary>
    /// Plays a recorded benchmark back: from Start on, the recorded input events and server
    /// messages are handed out as their recorded time comes, and a chunk's recorded data is
    /// handed out with the server messages once the chunk is loaded.
    /// The recording is the file RecordingName in the persistent data folder, a sequence of
    /// entries: the entry's BenchmarkDataType (int), its time in seconds from the start (float),
    /// for chunk data the chunk's x and z (int, int), then the data's length (int) and bytes.
    /// Without a recording there is nothing to play and the benchmark finishes at once.
    /// </summary>
    public class BenchmarkReplay : IBenchmarkReplay
    {
        public const string RecordingName = "benchmark.rec";

        private readonly object _lock = new object();
        private readonly Queue<Entry> _input = new Queue<Entry>();
        private readonly Queue<Entry> _server = new Queue<Entry>();
        private readonly Dictionary<Vector2i, List<byte[]>> _chunks = new Dictionary<Vector2i, List<byte[]>>();
        private readonly List<BenchmarkData> _loadedChunks = new List<BenchmarkData>();
        private readonly Stopwatch _clock = new Stopwatch();

        public BenchmarkReplay()
        {
            string path = Path.Combine(UnityEngine.Application.persistentDataPath, RecordingName);
            if (File.Exists(path))
            {
                Read(path);
            }
            else
            {
                SLogger.LogWarning(SLogger.LogComponents.IO, () => "No benchmark recording at " + path);
            }
        }

        public event Action BenchmarkStart;

        public event Action BenchmarkFinish;

        public bool IsFinish { get; private set; }

        public void Start()
        {
            _clock.Start();
            Action handler = BenchmarkStart;
            if (handler != null)
            {
                handler();
            }
            lock (_lock)
            {
                if (_input.Count == 0 && _server.Count == 0)
                {
                    Finish();
                }
            }
        }

        public void Finish()
        {
            if (IsFinish)
            {
                return;
            }
            IsFinish = true;
            _clock.Stop();
            Action handler = BenchmarkFinish;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// The input events whose time has come since the last call; null when there is none.
        /// </summary>
        public List<BenchmarkData> GetCurrentInputData()
        {
            lock (_lock)
            {
                return TakeDue(_input, null);
            }
        }

        /// <summary>
        /// The server messages whose time has come, and the data of chunks loaded since the last
        /// call; null when there is none.
        /// </summary>
        public List<BenchmarkData> GetCurrentServerData()
        {
            lock (_lock)
            {
                List<BenchmarkData> chunks = _loadedChunks.Count > 0 ? new List<BenchmarkData>(_loadedChunks) : null;
                _loadedChunks.Clear();
                return TakeDue(_server, chunks);
            }
        }

        public void LoadChunk(Vector2i position)
        {
            lock (_lock)
            {
                List<byte[]> data;
                if (!_chunks.TryGetValue(position, out data))
                {
                    return;
                }
                foreach (byte[] buffer in data)
                {
                    _loadedChunks.Add(new BenchmarkData {Buffer = buffer});
                }
            }
        }

        private List<BenchmarkData> TakeDue(Queue<Entry> entries, List<BenchmarkData> result)
        {
            if (!_clock.IsRunning)
            {
                return result;
            }
            double now = _clock.Elapsed.TotalSeconds;
            while (entries.Count > 0 && entries.Peek().Time <= now)
            {
                if (result == null)
                {
                    result = new List<BenchmarkData>();
                }
                result.Add(new BenchmarkData {Buffer = entries.Dequeue().Buffer});
            }
            return result;
        }

        private void Read(string path)
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    var type = (BenchmarkDataType) reader.ReadInt32();
                    float time = reader.ReadSingle();
                    Vector2i position = Vector2i.Zero;
                    if (type == BenchmarkDataType.ChunkEvents)
                    {
                        position = new Vector2i(reader.ReadInt32(), reader.ReadInt32());
                    }
                    byte[] buffer = reader.ReadBytes(reader.ReadInt32());
                    switch (type)
                    {
                        case BenchmarkDataType.InputEvent:
                            _input.Enqueue(new Entry(time, buffer));
                            break;
                        case BenchmarkDataType.ServerEvent:
                            _server.Enqueue(new Entry(time, buffer));
                            break;
                        case BenchmarkDataType.ChunkEvents:
                            List<byte[]> chunk;
                            if (!_chunks.TryGetValue(position, out chunk))
                            {
                                _chunks[position] = chunk = new List<byte[]>();
                            }
                            chunk.Add(buffer);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// One recorded input event or server message and when it came.
        /// </summary>
        private struct Entry
        {
            public readonly float Time;
            public readonly byte[] Buffer;

            public Entry(float time, byte[] buffer)
            {
                Time = time;
                Buffer = buffer;
            }
        }
    }
}
