/*
 * Declares a releasable map generator. Initialize selects a GeneratorType and defaults to
 * CavesAndWood. Chunks are requested one at a time or in batches, each with a callback for when
 * its data is ready. A spawn position can also be created.
 */
using Planet.Enums;
using Planet.Controller.Environment;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Map;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Tools.Map;
using System;
using System.Collections.Generic;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Service.Singleplayer.ChunkContent.Generator
{
    public interface IMapGenerator : IReleasable
    {
        /// <summary>
        /// Returns a nullable int, so callers must handle null. ignoreCave defaults to false and
        /// height defaults to 2.
        /// </summary>
        int? GetSpawnHeight(IChunk chunk, System.Random rnd, int x, int z, bool ignoreCave = false, int height = 2);

        IChunkContent GetChunkData(Vector2i position, Action<Vector2i, IChunkContent> onChunkDataReady);

        /// <summary>
        /// Has the same signature as ISingleplayerChunkProvider.GetChunks and returns an
        /// IndexedDictionary keyed by chunk position.
        /// </summary>
        IndexedDictionary<Vector2i, IChunkContent> GetChunks(List<Vector2i> newCoords, Action<Vector2i, IChunkContent> onChunkDataReady);

        void Initialize(GeneratorType type = GeneratorType.CavesAndWood);

        Vector3 CreateSpawnPosition();
    }
}
