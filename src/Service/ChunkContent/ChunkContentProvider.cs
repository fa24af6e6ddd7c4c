namespace Planet.Service.ChunkContent
{
    using System;
    using System.Collections.Generic;
    using Planet.Controller;
    using Planet.Controller.Map;
    using Planet.Model.Map;
    using Planet.Model.Map.Block;
    using Planet.Service.Network;
    using Planet.Tools;
    using Planet.Tools.Map;
    using protocol;
    using Uniject.Interface;

    /// <summary>
    /// Makes the map's chunks: an empty one for each position asked for, then its content when
    /// the server's chunk data arrives. Data for a chunk that is already filled only updates its
    /// rent and spawn state, reported through ChunkMetadataUpdated.
    /// </summary>
    public class ChunkContentProvider : IChunkContentProvider
    {
        private readonly IBlockDataFactory _blockDataFactory;
        private readonly IBlockSet _blockSet;
        private readonly IChunkContentFactory _chunkContentFactory;
        private readonly IChunkletsController _chunkletsController;
        private readonly IProcessEventService _processEventService;
        protected readonly IMap Map;
        protected readonly IThreadController ThreadController;

        public ChunkContentProvider(IProcessEventService processEventService, IChunkContentFactory chunkContentFactory,
            IBlockDataFactory blockDataFactory, IChunkletsController chunkletsController, IMap map,
            IThreadController threadController, IBlockSet blockSet)
        {
            _processEventService = processEventService;
            _chunkContentFactory = chunkContentFactory;
            _blockDataFactory = blockDataFactory;
            _chunkletsController = chunkletsController;
            Map = map;
            ThreadController = threadController;
            _blockSet = blockSet;
            _processEventService.ChunkDataEvent += ProcessEventServiceOnChunkDataEvent;
        }

        public event Action<IChunk> ChunkSet;

        public event Action<Vector2i, pChunkDataEvent> ChunkMetadataUpdated;

        public void ResizeMap(uint loadDiameter)
        {
            _chunkContentFactory.Resize(loadDiameter * loadDiameter);
        }

        /// <summary>
        /// An empty chunk that waits for its content.
        /// </summary>
        public IChunk Create(Vector2i chunkPosition)
        {
            IChunkContent content = _chunkContentFactory.Create();
            for (int i = 0; i < content.Blocks.Length; i++)
            {
                content.Blocks[i] = BlockDataFactory.StubBlockData;
            }
            var chunk = new Chunk(chunkPosition);
            chunk.Initialize(chunkPosition, content, _chunkletsController, _blockSet);
            chunk.IsReady = false;
            return chunk;
        }

        /// <summary>
        /// Nothing is worked out ahead here; a provider that fills chunks itself may.
        /// </summary>
        public virtual void PreCalculate()
        {
        }

        public virtual IList<IReleasable> Release()
        {
            _processEventService.ChunkDataEvent -= ProcessEventServiceOnChunkDataEvent;
            ChunkSet = null;
            ChunkMetadataUpdated = null;
            return null;
        }

        /// <summary>
        /// Puts a chunk with the content at the position into the map, unless the position lies
        /// outside the loaded area, in which case the content is given back and null returned.
        /// With notify the chunk is reported through ChunkSet at once.
        /// </summary>
        protected IChunk UpdateChunkData(Vector2i position, IChunkContent content, bool notify)
        {
            if (!Map.IsCorrectChunkPosition(position))
            {
                content.Dispose();
                return null;
            }
            IChunk old = Map.GetChunk(position);
            var chunk = new Chunk(position);
            chunk.Initialize(position, content, _chunkletsController, _blockSet);
            chunk.IsReady = true;
            Map.SetChunk(chunk);
            if (old != null && old != chunk && !old.IsStub && !old.IsDisposed)
            {
                old.Dispose();
            }
            if (notify)
            {
                OnSetChunk(chunk);
            }
            return chunk;
        }

        protected void OnSetChunk(IChunk chunk)
        {
            Action<IChunk> handler = ChunkSet;
            if (handler != null)
            {
                handler(chunk);
            }
        }

        private void ProcessEventServiceOnChunkDataEvent(Vector2i position, pChunkDataEvent chunkData)
        {
            IChunk chunk = Map.IsCorrectChunkPosition(position) ? Map.GetChunk(position) : null;
            if (chunk != null && !chunk.IsStub && chunk.IsReady)
            {
                Action<Vector2i, pChunkDataEvent> handler = ChunkMetadataUpdated;
                if (handler != null)
                {
                    handler(position, chunkData);
                }
                return;
            }
            // The chunk data of this protocol carries the chunk's state and its open block
            // entities, but no blocks: the content is made with the blocks left unknown.
            IChunkContent content = _chunkContentFactory.Create();
            for (int i = 0; i < content.Blocks.Length; i++)
            {
                content.Blocks[i] = BlockDataFactory.StubBlockData;
            }
            content.IsRentable = chunkData.is_rentable;
            content.RenterId = chunkData.renter_id;
            content.RentTimeLeft = chunkData.rent_time_left;
            content.OpenBlockEntities = new List<pBlockEntity>(chunkData.open_block_entities);
            SLogger.LogWarning(SLogger.LogComponents.Map, () => "Chunk data without blocks for " + position);
            UpdateChunkData(position, content, true);
        }
    }
}
