/*
 * Declares two terrain steps for a chunk: generating terrain with a noise block offset, and
 * replacing biome blocks with a seed. Both steps take an int biomes array.
 */
using Planet.Model.Map;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator
{
    public interface ITerrainGenerationMethod
    {
        void GenerateTerrain(Vector2i chunk, int noiseBlockOffset, IChunkContent chunkContent, int[] biomes);

        void ReplaceBiomeBlocks(Vector2i position, int seed, IChunkContent chunkContent, int[] biomes);
    }
}
