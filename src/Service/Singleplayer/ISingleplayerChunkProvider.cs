/*
 * A releasable chunk source initialized with a map type. GetChunks takes chunk positions and a
 * per-chunk ready callback and returns an IndexedDictionary keyed by position. ChunksGenerate
 * carries a list of positions.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Enums;
using Planet.Tools.Map;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Service.Singleplayer
{
    public interface ISingleplayerChunkProvider : IReleasable
    {
        IndexedDictionary<Vector2i, IChunkContent> GetChunks(List<Vector2i> chunksCoords, Action<Vector2i, IChunkContent> onChunkDataReady);

        void Initialize(SingleplayerMapType mapType);

        event Action<List<Vector2i>> ChunksGenerate;
    }
}
