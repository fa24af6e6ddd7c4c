/*
 * Computes sky and block light for map chunks and exposes day and night light-map textures, with
 * Initialize taking the map. Light colour is derived from a sky level and a block level. Updates
 * take a light type and a position, and dirty chunklet positions are collected in a set the caller
 * supplies.
 */
namespace Planet.Service.Map
{
    using System.Collections.Generic;
    using Planet.Enums;
    using Planet.Model.Map;
    using Planet.Tools.Map;
    using UnityEngine;

    public interface ILightCalculationService
    {
        Texture2D DayLightMap { get; }

        Texture2D NightLightMap { get; }

        void ComputeRawLightForChunk(IChunk chunk);

        void UpdateLight(Planet.Enums.LightType lightType, int x, int y, int z, HashSet<Vector3i> lightDirtyChunklets);

        bool CanBlockSeeTheSky(Vector3i pos);

        void Initialize(IMap map);

        Color32 GetLight(int skyLight, int blockLight);

        void UpdateLightMatrix(bool night);

        /// <summary>
        /// The dirty status is nullable here.
        /// </summary>
        void ComputeLightForChunk(IChunk chunk, DirtyStatus? dirty, HashSet<Vector3i> lightDirtyChunklets);

        void SetFancyGraphics(bool fancyGraphics);
    }
}
