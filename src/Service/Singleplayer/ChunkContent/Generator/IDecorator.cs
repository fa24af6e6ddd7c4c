/*
 * Declares a decoration pass over a block array, using jagged heights and biomes arrays, a random
 * source, a block origin and a block data factory. Each decorator reports its DecoratorType and
 * can be given a biome library.
 */
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Model.Map.Block;
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator
{
    public interface IDecorator
    {
        void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, System.Random random, int blockX, int blockY, int blockZ, IBlockDataFactory blockDataFactory);

        DecoratorType Type { get; }

        void SetBiomeLibrary(IBiomeLibrary biomeLibrary);
    }
}
