/*
 * Declares chunklet management. Initialize takes a load radius and the player's chunklet position.
 * Chunklets are created per chunk and built one at a time, with LOD updated from the player
 * position. Build completion and visibility changes are reported by chunklet position.
 */
using System;
using Planet.Model.Map;
using Planet.Tools.Map;

namespace Planet.Controller.Map
{
    public interface IChunkletsController
    {
        event Action<Vector3i> ChunkletBuilt;
        event Action<Vector3i, bool> VisibleStateChanged;

        bool IsAllInitialChunksBuilt { get; set; }

        void BuildChunklet(IChunklet chunklet);
        void ClearChunksToBuild();
        IChunklet[] CreateChunklets(IChunk chunk);
        void Destroy();
        void EnableChunkletsRenderer(bool enable);
        void HighlightPlayersRentedChunks(bool enable);
        void Initialize(int loadRadius, Vector3i playerChunkletPosition);
        /// <summary>
        /// Takes an unsigned diameter, while Initialize takes a signed radius.
        /// </summary>
        void ResizeMap(uint loadDiameter);
        void UpdateLOD(Vector3i playerChunkletPosition);
    }
}
