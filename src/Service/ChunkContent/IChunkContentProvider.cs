/*
 * Creates chunks at positions and sizes the map from a load diameter. It raises ChunkSet with a
 * chunk and ChunkMetadataUpdated with a position and pChunkDataEvent, and is releasable.
 */
namespace Planet.Service.ChunkContent
{
    using System;
    using Planet.Model.Map;
    using Planet.Tools.Map;
    using protocol;
    using Uniject.Interface;

    public interface IChunkContentProvider : IReleasable
    {
        event Action<IChunk> ChunkSet;
        
        event Action<Vector2i, pChunkDataEvent> ChunkMetadataUpdated;

        void ResizeMap(uint loadDiameter);

        IChunk Create(Vector2i chunkPosition);

        void PreCalculate();
    }
}
