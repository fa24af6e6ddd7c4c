/*
 * Base for features that may cross chunk borders. Generate visits every chunk within range of the
 * target chunk, a 17 by 17 grid for range 8. Each one goes to RecursiveGenerate with a Random
 * seeded from that chunk's coordinates and the world seed. num and num1 come from the world seed
 * alone, so a source chunk always gets the same sequence whichever target is being built. A
 * feature started there is therefore carved consistently into every neighbour it reaches.
 */
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;

namespace Planet.Service.Singleplayer.ChunkContent.Generator
{
    using Planet.Tools.Map;
    using System;
    using ChunkContent = Planet.Model.Map.ChunkContent;

    public class MapGenBase
    {
        protected readonly IBlockDataFactory BlockDataFactory;
        protected readonly IBiomeLibrary BiomeLibrary;
        /// <summary>
        /// Search radius in chunks; subclasses also use it to size tunnel length.
        /// </summary>
        protected int range = 8;

        public MapGenBase(IBlockDataFactory blockDataFactory, IBiomeLibrary biomeLibrary)
        {
            this.BlockDataFactory = blockDataFactory;
            this.BiomeLibrary = biomeLibrary;
        }

        public void Generate(Vector2i position, int seed, ChunkContent chunkPrimerIn)
        {
            int xFrom = position.X - range;
            int xTo = position.X + range;
            int zFrom = position.Z - range;
            int zTo = position.Z + range;
            Random random = new Random(seed);
            int num = random.Next();
            int num1 = random.Next();

            for (int x = xFrom; x <= xTo; x++)
            {
                for (int z = zFrom; z <= zTo; z++)
                {
                    int i =  x * num;
                    int j = z * num1;
                    random = new Random(i ^ j ^ seed);
                    RecursiveGenerate(random, x, z, position.X, position.Z, chunkPrimerIn);
                }
            }
        }

        /// <summary>
        /// Empty by default; subclasses write into chunkPrimerIn, the chunk at originChunkX/Z.
        /// </summary>
        protected virtual void RecursiveGenerate(Random rand, int chunkX, int chunkZ, int originChunkX, int originChunkZ, ChunkContent chunkPrimerIn)
        {
        }

        protected float NextFloat(Random random)
        {
            return (float)random.NextDouble();
        }
    }
}
