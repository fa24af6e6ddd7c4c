using System;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    /// <summary>
    /// Covers the whole chunk at once: in every column of a cold biome the surface water freezes
    /// to ice and a layer of snow falls on solid ground, turning grass under it snowy.
    /// </summary>
    public class SnowDecorator : Decorator {
        /// <summary>
        /// Below this temperature water freezes, as the biomes lay ice on their cold seas.
        /// </summary>
        private const float FreezingTemperature = 0.15f;

        public override void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, Random random, int blockX, int blockY,
            int blockZ, IBlockDataFactory blockDataFactory) {
            for (var x = 0; x < Chunk.SIZE_X; x++) {
                for (var z = 0; z < Chunk.SIZE_Z; z++) {
                    if (BiomeLibrary.BiomesList[biomes[x][z]].Temperature >= FreezingTemperature)
                        continue;

                    // The height is the first free cell above the surface.
                    int y = heights[x][z];
                    if (y < 1 || y >= Chunk.SIZE_Y)
                        continue;

                    var ground = blocks[z + ((y - 1) << 4) + (x << Chunk.SIZE_YZ_BITS)];
                    if (ground.Id == BlockFactory.WaterId || ground.Id == BlockFactory.StillWaterId) {
                        blocks[z + ((y - 1) << 4) + (x << Chunk.SIZE_YZ_BITS)] = blockDataFactory.CreateBlockData(BlockFactory.IceId, 0, 31);
                    } else if (ground.IsObstacle && !ground.IsTransparent && blocks[z + (y << 4) + (x << Chunk.SIZE_YZ_BITS)].IsEmpty) {
                        blocks[z + (y << 4) + (x << Chunk.SIZE_YZ_BITS)] = blockDataFactory.CreateBlockData(BlockFactory.SnowId, 0, 31);
                        // Grass under snow shows its snowy sides (metadata 1).
                        if (ground.Id == BlockFactory.DirtWithGrassId)
                            blocks[z + ((y - 1) << 4) + (x << Chunk.SIZE_YZ_BITS)] = blockDataFactory.CreateBlockData(BlockFactory.DirtWithGrassId, 1, 31);
                    }
                }
            }
        }

        public override DecoratorType Type {
            get { return DecoratorType.Snow; }
        }
    }
}
