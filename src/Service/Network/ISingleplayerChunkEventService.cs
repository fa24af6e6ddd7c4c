/*
 * Single-player chunk delivery: a list of Vector2i positions, with no per-chunk payload.
 */
using System;
using System.Collections.Generic;
using Planet.Tools.Map;

namespace Planet.Service.Network
{
    public interface ISingleplayerChunkEventService
    {
        event Action<List<Vector2i>> ChunkDataEvent;

        void ProcessChunkDataEvent(List<Vector2i> chunkList);
    }
}
