/*
 * Declares what a biome supplies to world generation: temperature, top and filler blocks, an id, a
 * precipitation flag and a decorator. It also returns spawn lists per creature type and random
 * picks of flowers, grass and trees. Height parameters and terrain block generation are declared
 * as well. Each random picker takes a System.Random supplied by the caller and a Vector3i
 * position.
 */
using Planet.Model.Singleplayer;
using Planet.Tools.Map;
using System;
using Planet.Model.Map;
using Planet.Enums;
using Planet.Tools;
using UnityEngine;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
    public interface IBiomeGenBase
    {
        float Temperature { get; }

        ItemKey TopBlock { get; }

        ItemKey FillerBlock { get; }

        byte BiomeId { get; }

        bool IsCanPrecipitate { get; }

        BiomeDecorator BiomeDecorator { get; }

        void Decorate(IChunkContent chunkContent, int chunkMapX, int chunkMapZ, System.Random random);

        SpawnList GetSpawnableList(CreatureType creatureType);

        /// <summary>
        /// Returns a Couple of two bytes; the grass and double grass pickers return the same shape.
        /// </summary>
        Couple<byte, byte> PickRandomFlower(System.Random rand, Vector3i position);

        Couple<byte, byte> PickRandomGrass(System.Random rand, Vector3i position);

        TreeData PickRandomTree(System.Random rand, Vector3i position);

        Couple<byte, byte> PickRandomDoubleGrass(System.Random rand, Vector3i position);

        float GetBaseHeight();

        float GetHeightVariation();

        void GenTerrainBlocks(System.Random random, IChunkContent chunkContent, int x, int z, float noiseValue);

        /// <summary>
        /// Compares two IBiomeGenBase instances through a separate method rather than
        /// object.Equals.
        /// </summary>
        bool IsEqualsTo(IBiomeGenBase biome);
    }
}
