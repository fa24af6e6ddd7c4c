namespace Planet.Service.ChunkContent
{
    using System;
    using System.Collections.Generic;
    using Planet.Controller;
    using Planet.Controller.Map;
    using Planet.Model.Map;
    using Planet.Model.Map.Block;
    using Planet.Model.Network.Protobuf.Elements;
    using Planet.Service.Network;
    using Planet.Tools.Map;
    using protocol;
    using Uniject.Interface;

    /// <summary>
    /// Puts chunks on the map: a stub while a position waits for its content, then a chunk made
    /// from the content. A chunk data event from the server brings the chunk's blocks in
    /// packed_tdls (see UnpackBlocks) and its rent and spawn settings; one without blocks updates
    /// the settings of the chunk already on the map.
    /// </summary>
    public class ChunkContentProvider : IChunkContentProvider
    {
        private readonly IProcessEventService _processEventService;
        private readonly IChunkContentFactory _chunkContentFactory;
        private readonly IChunkletsController _chunkletsController;
        private readonly IBlockSet _blockSet;
        private readonly IBlockDataFactory _blockDataFactory;
        private readonly object _chunkSetLock = new object();
        protected readonly IMap Map;

        public ChunkContentProvider(IProcessEventService processEventService, IChunkContentFactory chunkContentFactory,
            IBlockDataFactory blockDataFactory, IChunkletsController chunkletsController, IMap map,
            IThreadController threadController, IBlockSet blockSet)
        {
            _processEventService = processEventService;
            _chunkContentFactory = chunkContentFactory;
            _chunkletsController = chunkletsController;
            Map = map;
            _blockSet = blockSet;
            _blockDataFactory = blockDataFactory;
            _processEventService.ChunkDataEvent += ProcessEventServiceOnChunkDataEvent;
        }

        public event Action<IChunk> ChunkSet;

        public event Action<Vector2i, pChunkDataEvent> ChunkMetadataUpdated;

        /// <summary>
        /// Keeps as many spare contents as the loaded square holds chunks.
        /// </summary>
        public void ResizeMap(uint loadDiameter)
        {
            _chunkContentFactory.Resize(loadDiameter * loadDiameter);
        }

        /// <summary>
        /// A stub chunk standing at the position until the content comes.
        /// </summary>
        public IChunk Create(Vector2i chunkPosition)
        {
            var chunk = new StubChunk();
            chunk.SetPosition(chunkPosition);
            return chunk;
        }

        /// <summary>
        /// Called once the world height is known: the spare contents are made anew at that size.
        /// </summary>
        public void PreCalculate()
        {
            _chunkContentFactory.Recreate();
        }

        public virtual IList<IReleasable> Release()
        {
            _processEventService.ChunkDataEvent -= ProcessEventServiceOnChunkDataEvent;
            ChunkSet = null;
            ChunkMetadataUpdated = null;
            return new List<IReleasable>();
        }

        /// <summary>
        /// Makes the chunk from the content and puts it on the map in place of the stub or the
        /// chunk it replaces, which is disposed. Returns null, and changes nothing, when the map no
        /// longer holds the position. With priority set the chunklets are built before others.
        /// </summary>
        protected IChunk UpdateChunkData(Vector2i position, IChunkContent chunkContent, bool priority)
        {
            if (!Map.IsCorrectChunkPosition(position))
                return null;

            var old = Map.GetChunkInstance(position);
            var chunk = new Chunk(position);
            chunk.Initialize(position, chunkContent, _chunkletsController, _blockSet);
            Map.SetChunk(chunk);
            if (old != null && !ReferenceEquals(old, chunk))
                old.Dispose();

            foreach (var chunklet in chunk.Chunklets)
            {
                if (priority)
                    chunklet.SetPriorityDirty();
                else
                    chunklet.SetDirty();
            }

            return chunk;
        }

        /// <summary>
        /// Marks the chunk ready and tells the listeners. Chunks are set from several worker threads,
        /// and the listeners count them, so they hear of one chunk at a time.
        /// </summary>
        protected void OnSetChunk(IChunk chunk)
        {
            chunk.IsReady = true;
            lock (_chunkSetLock)
            {
                var handler = ChunkSet;
                if (handler != null)
                    handler(chunk);
            }
        }

        /// <summary>
        /// Fills blocks from packed TDLs: runs of 8 bytes, a little-endian int32 count (at least 1)
        /// and the little-endian int32 block int (TDLBlockParser's layout) that many times, in the
        /// chunk's block order. The runs must cover the chunk's blocks exactly.
        /// </summary>
        public static void UnpackBlocks(byte[] packedTdls, BlockData[] blocks, IBlockDataFactory blockDataFactory)
        {
            if (packedTdls.Length % 8 != 0)
                throw new ArgumentException("packed_tdls is not made of 8-byte runs");

            var index = 0;
            for (var offset = 0; offset < packedTdls.Length; offset += 8)
            {
                var count = BitConverter.ToInt32(packedTdls, offset);
                var tdl = BitConverter.ToInt32(packedTdls, offset + 4);
                if (count < 1 || count > blocks.Length - index)
                    throw new ArgumentException("packed_tdls run of " + count + " at block " + index + " of " + blocks.Length);

                var light = TDLBlockParser.ExtractLight(tdl);
                var blockData = blockDataFactory.CreateBlockData(TDLBlockParser.ExtractType(tdl),
                    TDLBlockParser.ExtractData(tdl), (byte) (light & 0x0F), (byte) (light >> 4));
                for (var end = index + count; index < end; index++)
                    blocks[index] = blockData;
            }

            if (index != blocks.Length)
                throw new ArgumentException("packed_tdls covers " + index + " of " + blocks.Length + " blocks");
        }

        private void ProcessEventServiceOnChunkDataEvent(Vector2i position, pChunkDataEvent chunkDataEvent)
        {
            IChunk chunk = null;
            if (chunkDataEvent.packed_tdls != null && chunkDataEvent.packed_tdls.Length > 0)
            {
                var content = _chunkContentFactory.Create();
                UnpackBlocks(chunkDataEvent.packed_tdls, content.Blocks, _blockDataFactory);
                content.IsRentable = chunkDataEvent.is_rentable;
                content.RenterId = chunkDataEvent.renter_id;
                content.RentTimeLeft = chunkDataEvent.rent_time_left;
                content.DailyRentPrice = chunkDataEvent.daily_rent_price;
                // The light comes with the blocks.
                content.LightCalculated = true;
                chunk = UpdateChunkData(position, content, false);
                if (chunk == null)
                {
                    content.Dispose();
                    return;
                }
            }

            var handler = ChunkMetadataUpdated;
            if (handler != null)
                handler(position, chunkDataEvent);

            if (chunk != null)
                OnSetChunk(chunk);
        }
    }
}
