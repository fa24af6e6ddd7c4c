/*
 * Produces chunk contents for a single-player map. Initialize picks the terrain method, and the
 * seed holder's SeedChanged event builds the biome layers. GetChunkData then runs terrain, biome
 * surface, caves, ravines and biome decoration in that order for one chunk, and GetChunks queues
 * that work on background threads and delivers each chunk through a callback. It also picks a
 * spawn column in an allowed biome and finds a standing height in a chunk. Both Initialize and a
 * seed change must happen before chunks are requested, because _generator and _genLayer start
 * unset.
 */
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Map;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Service.Singleplayer.ChunkContent.Layer;
using System.Linq;

namespace Planet.Service.Singleplayer.ChunkContent.Generator
{
    using Controller;
    using Tools;
    using Planet.Tools.Map;
    using UnityEngine;
    using Debug = Planet.Tools.SLogger;
    using System;
    using System.Collections.Generic;
    using Uniject.Interface;
    using ChunkContent = Planet.Model.Map.ChunkContent;

    public class MapGenerator : IMapGenerator, IReleasable
    {
        public const string GeneratorVersion = "v1";

        private readonly IBiomeLibrary _biomeLibrary;
        private readonly IThreadController _threadController;
        private readonly IBlockDataFactory _blockDataFactory;
        private readonly IBlockSet _blockSet;
        private readonly IMap _map;
        private readonly IMapSeedHolder _mapSeedHolder;
        private readonly object _lockObj = new object();

        private ITerrainGenerationMethod _generator;
        private readonly MapGenBase _caveGenerator;
        private readonly MapGenBase _ravineGenerator;

        private GenLayer[] _genLayer;
        private GenLayer _biomeLayer;

        /// <summary>
        /// Blocks a player may not stand on; both spawn-height searches skip them.
        /// </summary>
        private readonly List<byte> _nonspawnableBlocks = new List<byte> { 18, 17, BlockFactory.AirId, BlockFactory.WaterId, BlockFactory.StillWaterId, BlockFactory.LavaId, BlockFactory.StillLavaId, 81 };

        public MapGenerator(IMap map, IBlockSet blockSet, IBlockDataFactory blockDataFactory, IMapSeedHolder mapSeedHolder, 
                            IBiomeLibrary biomeLibrary, IThreadController threadController)
        {
            _blockSet = blockSet;
            _blockDataFactory = blockDataFactory;
            _mapSeedHolder = mapSeedHolder;
            _biomeLibrary = biomeLibrary;
            _threadController = threadController;
            _map = map;
            // The biome layers are built only when this event fires, so _genLayer stays null until
            // the seed is set after construction.
            _mapSeedHolder.SeedChanged += MapSeedHolderOnSeedChanged;

            _caveGenerator = new MapGenCaves(blockDataFactory, biomeLibrary);
            _ravineGenerator = new MapGenRavine(blockDataFactory, biomeLibrary);
        }

        public Vector3 CreateSpawnPosition()
        {
            int posX = 0;
            int posY = 64;
            int posZ = 0;
            // Seeding from the map seed makes the spawn choice repeat for the same world.
            var random = new System.Random(_mapSeedHolder.Seed);

            // Searches chunks within 512 blocks of the origin; if no allowed biome is found, spawn
            // falls back to (0, 64, 0). The height is always 64 here.
            Vector3i? vector3I = FindBiomePosition(0, 0, 512, random);

            if (vector3I.HasValue)
            {
                posX = vector3I.Value.X;
                posZ = vector3I.Value.Z;
            }

            return new Vector3(posX, posY, posZ);
        }

        public IChunkContent GetChunkData(Vector2i position, Action<Vector2i, IChunkContent> onChunkDataReady)
        {
            var chunkPrimer = new ChunkContent();
            int biomId =  0;
            int[] chunkBiome;
            // Biome layers are shared, and so is the terrain's surface depth buffer, so their reads
            // and the terrain passes are serialised by this lock.
            lock (_lockObj)
            {
                // A 10 by 10 grid at quarter scale starting 2 cells out, used as terrain input; it
                // is then replaced by the 16 by 16 biome grid of the full-scale layer.
                chunkBiome = _biomeLayer.GetInts(position.X*4 - 2, position.Z*4 - 2, 10, 10);
                _generator.GenerateTerrain(position, _mapSeedHolder.Seed, chunkPrimer, chunkBiome);
                chunkBiome = _genLayer[1].GetInts(position.X*16, position.Z*16, 16, 16);
                _generator.ReplaceBiomeBlocks(position, _mapSeedHolder.Seed, chunkPrimer, chunkBiome);
            }

            // Only the standard generator has its biome ids copied into the chunk, and only then
            // is the decoration biome read from it; otherwise biome 0 decorates.
            if (_generator as StandardTerrainMediumCaves != null)
            {
                for (int x = 0; x < chunkPrimer.Biomes.Length; x++)
                {
                    for (int z = 0; z < 16; z++)
                    {
                        // The layer grid is row-major by z, so index z*16 + x lands in
                        // Biomes[x][z].
                        int index = z*16 + x;
                        chunkPrimer.Biomes[x][z] = (byte) chunkBiome[index];
                    }
                }
                // The corner column at (15, 15) decides which biome decorates the whole chunk.
                biomId = chunkPrimer.Biomes[15][15];
            }

                //CavesGenerate
              _caveGenerator.Generate(position, _mapSeedHolder.Seed, chunkPrimer);
              _ravineGenerator.Generate(position, _mapSeedHolder.Seed, chunkPrimer);

            // Decoration runs after both carvers, so it sees the caves and ravines; its random is
            // seeded per chunk, so results repeat for the same seed and position.
            int chunkSeed = GenerateChunkSeed(position);
            var rnd = new System.Random(chunkSeed);

            try
            {
                IBiomeGenBase decorateBiom = _biomeLibrary.BiomesList[biomId];
                decorateBiom.Decorate(chunkPrimer, position.X*16, position.Z*16, rnd);
                chunkPrimer.CanPrecipitate = decorateBiom.IsCanPrecipitate;
                chunkPrimer.Temperature = decorateBiom.Temperature; //biome temperature
            }
            catch (Exception ex)
            {
                // A failing decoration is logged with the biome id, and the chunk is still
                // delivered with CanPrecipitate and Temperature left as the new ChunkContent had
                // them.
                Debug.LogException(ex);
                Debug.LogForcibly("biomId: " + biomId);
            }

            // The callback runs on the generating thread before the chunk is returned.
            onChunkDataReady(position, chunkPrimer);
            return chunkPrimer;
        }

        public IndexedDictionary<Vector2i, IChunkContent> GetChunks(List<Vector2i> newCoords, Action<Vector2i, IChunkContent> onChunkDataReady)
        {
            IndexedDictionary<Vector2i, IChunkContent> mycont = new IndexedDictionary<Vector2i, IChunkContent>();

            for (int i = 0; i < newCoords.Count; i++)
            {
                // idx copies the loop counter, so each queued task reads its own coordinate
                // instead of the final value of i.
                int idx = i;
                // Tasks read newCoords only when they run, so the list must not change until they
                // finish.
                _threadController.AddTask(() => GetChunkData(newCoords[idx], onChunkDataReady), Priority.High);
            }
            // The returned dictionary is empty; chunks arrive only through onChunkDataReady.
            return mycont;
        }

        public int? GetSpawnHeight(IChunk chunk, System.Random rnd, int x, int z, bool ignoreCave = false, int height = 2)
        {
            short surfaceBlockHeight = chunk.HeightMap[x][z];

            // Unless ignoreCave is set, one call in three looks for a spot below the surface.
            if (!ignoreCave && rnd.Next(0, 3) == 0) //Cave
            {
                try
                {
                    // Scans up from y = 1 to the first standable block with air above it, and
                    // returns that block's own height.
                    for (int y = 1; y < surfaceBlockHeight; y++)
                    {
                        if (!_nonspawnableBlocks.Contains(chunk.GetBlockData(x, y, z).Id))
                            if (chunk.GetBlockData(x, y + 1, z).Id == 0)
                                return y;
                    }
                }
                catch (InvalidOperationException ex)
                {
                    // A failed block read in the cave scan yields no spawn height.
                    Debug.LogException(ex);
                    return null;
                }
            }
            else //Sky
            {
                // Looks up to nine blocks below the surface for a standable block with `height`
                // blocks of air above it. For example, surface 70 with block 69 standable and
                // 70..71 air returns 70, the first air block.
                for (int y = 1; y < 10; y++)
                {
                    BlockData blockData = chunk.GetBlockData(x, surfaceBlockHeight - y, z);

                    if (!_nonspawnableBlocks.Contains(blockData.Id))
                    {
                        bool isSafe = true;
                        for (int e = 1; e <= height; e++)
                        {
                            if (chunk.GetBlockData(x, surfaceBlockHeight - y + e, z).Id != 0)
                            {
                                isSafe = false;
                                break;
                            }
                        }

                        if (isSafe)
                        {
                            return surfaceBlockHeight - y + 1;
                        }
                    }
                }
            }
            // Returns null when neither search finds a spot.
            return null;
        }

        public void Initialize(GeneratorType type = GeneratorType.CavesAndWood)
        {
            // Only Flat and CavesAndWood set a generator; any other value leaves the previous one
            // in place.
            switch (type)
            {
                case GeneratorType.Flat:
                    _generator = new FlatTerrainGenerator(_map, _blockSet);
                    break;
                case GeneratorType.CavesAndWood:
                    _generator = new StandardTerrainMediumCaves(_biomeLibrary, _blockDataFactory, _mapSeedHolder.Seed);
                    break;
            }
        }

        public IList<IReleasable> Release()
        {
            _mapSeedHolder.SeedChanged -= MapSeedHolderOnSeedChanged;
            // Only unsubscribes from the seed event and returns no further releasables.
            return null;
        }

        private void MapSeedHolderOnSeedChanged(int seed)
        {
            // Layer 0 is the quarter-scale grid used as terrain input, and layer 1 is the
            // full-scale biome grid.
            _genLayer = GenLayer.InitAllBiomeGenerators(seed, _biomeLibrary);
            _biomeLayer = _genLayer[0];
        }


        #region Utility Method

        private Vector3i? FindBiomePosition(int x, int z, int range, System.Random random)
        {
            // Block coordinates, as the full-scale grid reads them: range 512 gives -512..512 and
            // chunks -32..31.
            int minX = x - range;
            int minZ = z - range;
            int maxX = x + range;
            int maxZ = z + range;
            Vector3i? result = default(Vector3i?);
            int count = 0;

            // Integer division truncates toward zero, which matters for negative bounds that are
            // not multiples of 16.
            int chuckXFrom = minX / 16;
            int chuckZFrom = minZ / 16;
            int chuckXTo = maxX / 16;
            int chuckZTo = maxZ / 16;

            for (int chuckZ = chuckZFrom; chuckZ < chuckZTo; chuckZ++)
            {
                for (int chuckX = chuckXFrom; chuckX < chuckXTo; chuckX++)
                {
                    int[] chunkBiome = _genLayer[1].GetInts(chuckX * 16, chuckZ * 16, 16, 16);
                    int posX = chuckX * 16 + 16 - 1;
                    int posZ = chuckZ * 16 + 16 - 1;
                    // Index 255 is the (15, 15) cell, which matches the returned posX and posZ.
                    byte biomeId = _biomeLibrary.BiomesList[chunkBiome[255]].BiomeId; //Get biome from right top corner of chunk

                    if (_biomeLibrary.BiomesToSpawn.Contains(biomeId))
                    {
                        // The first match is always taken, and each later one replaces it with
                        // chance 1 / (count + 1), where count is the number of replacements so
                        // far.
                        if (!result.HasValue || random.Next(count + 1) == 0)
                        {
                            result = new Vector3i(posX, 0, posZ);
                            ++count;
                        }
                    }
                }
            }
            return result;
        }

        private int GenerateChunkSeed(Vector2i pos)
        {
            // Shifts bind tighter than |, so X + 512 fills bits 21 and up and Z + 512 fills bits
            // 11 to 20, and both are ORed onto the seed. For example, position (0, 0) ORs 2^30 and
            // 2^20 into the seed.
            return (_mapSeedHolder.Seed | (512 + pos.X) << 21 | (512 + pos.Z) << 11);
        }

        #endregion
    }
}
