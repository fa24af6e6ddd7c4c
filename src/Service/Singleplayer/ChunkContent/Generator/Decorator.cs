/*
 * Gives every decorator a biome library, set through SetBiomeLibrary and read by subclasses inside
 * Decorate, so it must be set before those subclasses run. Subclasses supply the chunk-array
 * Decorate and a Type tag.
 */
using System;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    public abstract class Decorator : IDecorator {
        protected IBiomeLibrary BiomeLibrary;

        public void SetBiomeLibrary(IBiomeLibrary biomeLibrary) {
            BiomeLibrary = biomeLibrary;
        }

        public abstract void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, Random random, int blockX,
            int blockY, int blockZ, IBlockDataFactory blockDataFactory);
        public abstract DecoratorType Type { get; }
    }
}
