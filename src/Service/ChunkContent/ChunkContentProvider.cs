namespace Planet.Service.ChunkContent
{
    using System;
    using System.Collections.Generic;
    using Planet.Controller;
    using Planet.Controller.Map;
    using Planet.Model.Map;
    using Planet.Model.Map.Block;
    using Planet.Service.Network;
    using Planet.Tools.Map;
    using protocol;
    using Uniject.Interface;

    /// <summary>
    /// Puts chunks on the map: a stub while a position waits for its content, then a chunk made
    /// from the content. Chunk data events from the server update the rent and spawn settings of
    /// chunks already on the map.
    /// </summary>
    public class ChunkContentProvider : IChunkContentProvider
    {
        private readonly IProcessEventService _processEventService;
        private readonly IChunkContentFactory _chunkContentFactory;
        private readonly IChunkletsController _chunkletsController;
        private readonly IBlockSet _blockSet;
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
        /// Marks the chunk ready and tells the listeners.
        /// </summary>
        protected void OnSetChunk(IChunk chunk)
        {
            chunk.IsReady = true;
            var handler = ChunkSet;
            if (handler != null)
                handler(chunk);
        }

        private void ProcessEventServiceOnChunkDataEvent(Vector2i position, pChunkDataEvent chunkDataEvent)
        {
            var handler = ChunkMetadataUpdated;
            if (handler != null)
                handler(position, chunkDataEvent);
        }
    }
}
