/*
 * Turns the ground around a cell into a round patch of block id 79. The patch is placed only when
 * the block below the cell has id 80 or 78. Within a disc of radius width and the three layers
 * from blockY - 1 to blockY + 1, cells with id 3, 78 or 79 become id 79. All other cells are left
 * alone.
 */
using System;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    public class IcePathDecorator : Decorator {
        private const int PathWidht = 4;

        public override DecoratorType Type {
            get {
                return DecoratorType.IcePath;
            }
        }

        public override void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, Random random, int blockX,
            int blockY, int blockZ, IBlockDataFactory blockDataFactory) {
            // Next(2) + 2 gives a width of 2 or 3. It is drawn before the bounds check, so the
            // random advances even when the cell is skipped.
            var width = random.Next(2) + PathWidht / 2;
            // Keeps the whole disc inside the chunk's 16 columns (x and z from width to 15 -
            // width) and keeps y - 1 at 1 or higher.
            if (blockY >= 216 ||
                blockX < width || blockZ < width || blockX >= 16 - width
                || blockZ >= 16 - width || blockY < 2) {
                return;
            }
            var block = blocks[blockZ + ((blockY - 1) << 4) + (blockX << Chunk.SIZE_YZ_BITS)];

            if (block.Id != 80 && block.Id != 78)
                return;

            var height = 1;
            for (var xx = (blockX - width); xx <= (blockX + width); xx++) {
                for (var zz = (blockZ - width); zz <= (blockZ + width); zz++) {
                    var xxx = xx - blockX;
                    var zzz = zz - blockZ;
                    // Only cells within the circle are kept. With width 2, offset (2,0) gives 4
                    // and is kept, while (1,2) gives 5 and is dropped, so 13 columns remain.
                    if ((xxx * xxx + zzz * zzz) > width * width) {
                        continue;
                    }
                    for (var yy = (blockY - height); yy <= (blockY + height); yy++) {
                        var index = zz + (yy << 4) + (xx << Chunk.SIZE_YZ_BITS);
                        block = blocks[index];
                        // Other blocks in the disc are kept, so the patch follows the existing
                        // ground.
                        if (block.Id != 3 && block.Id != 78 && block.Id != 79)
                            continue;
                        blocks[index] = blockDataFactory.CreateBlockData(79);
                    }
                }
            }
        }
    }
}
