/*
 * Writes block id 32 (metadata 0, third argument 31) into a chunk's block array at the given cell
 * when the block below has id 2, 3 or 60. Otherwise the cell is left unchanged.
 */
using System;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    public class DeadBushDecorator : Decorator {
        public override void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, Random random, int blockX, int blockY,
            int blockZ, IBlockDataFactory blockDataFactory) {
            // Positions below 2 are skipped before the block at y - 1 is read.
            if (blockY < 2)
                return;

            var b = blocks[blockZ + ((blockY - 1) << 4) + (blockX << Chunk.SIZE_YZ_BITS)];

            if (b.Id == 2 || b.Id == 3 || b.Id == 60)
                blocks[blockZ + (blockY << 4) + (blockX << Chunk.SIZE_YZ_BITS)] = blockDataFactory.CreateBlockData(32, 0, 31);
        }

        public override DecoratorType Type {
            get {
                return DecoratorType.DeadBush;
            }
        }
    }
}
