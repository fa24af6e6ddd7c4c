/*
 * Places a short column of block id 81 in a chunk's block array when the block below matches the
 * top block of that column's biome. BiomeLibrary must be set before this runs.
 */
using System;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    public class CactusDecorator : Decorator {
        public override void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, Random random, int blockX, int blockY,
            int blockZ, IBlockDataFactory blockDataFactory) {
            if (blockY < 2) {
                return;
            }

            // The flat index is z + (y << 4) + (x << Chunk.SIZE_YZ_BITS), so z steps by 1 and y by
            // 16 within one x slab; this line reads the cell below.
            var block = blocks[blockZ + ((blockY - 1) << 4) + (blockX << Chunk.SIZE_YZ_BITS)];
            var biome = BiomeLibrary.BiomesList[biomes[blockX][blockZ]];
            // Drawn before the check, so the random sequence advances whether or not anything is
            // placed; Next(4) gives 0 to 3 blocks, so a column can be empty.
            var length = random.Next(4);

            if (block.Id == biome.TopBlock.Id) {
                for (int y = 0; y < length; y++) {
                    blocks[blockZ + ((blockY + y) << 4) + (blockX << Chunk.SIZE_YZ_BITS)] =
                        blockDataFactory.CreateBlockData(81);
                }
            }
        }

        public override DecoratorType Type {
            get { return DecoratorType.Cactus; }
        }
    }
}
