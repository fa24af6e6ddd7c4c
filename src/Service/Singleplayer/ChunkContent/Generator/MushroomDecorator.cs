/*
 * Places one small mushroom straight into a chunk's flat block array at the given cell, but only
 * when that cell is empty and the block under it is grass, dirt or mycelium.
 */
using System;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    /// <summary>
    /// Places a small mushroom, brown three times in four and red otherwise, on grass, dirt or
    /// mycelium.
    /// </summary>
    public class MushroomDecorator : Decorator {
        public override void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, Random random, int blockX, int blockY,
            int blockZ, IBlockDataFactory blockDataFactory) {
            // A blockY below 2 is refused, and a blockY from SIZE_Y up would index past the top of
            // the column.
            if (blockY < 2 || blockY >= Chunk.SIZE_Y)
                return;

            // Cells are indexed with z in the low four bits, y above it and x above y. For
            // example, x = 1, y = 2, z = 3 gives 3 + 32 + (1 << SIZE_YZ_BITS).
            var ground = blocks[blockZ + ((blockY - 1) << 4) + (blockX << Chunk.SIZE_YZ_BITS)];
            var place = blocks[blockZ + (blockY << 4) + (blockX << Chunk.SIZE_YZ_BITS)];

            if (!place.IsEmpty)
                return;

            if (ground.Id == BlockFactory.DirtWithGrassId || ground.Id == BlockFactory.DirtId || ground.Id == BlockFactory.MyceliumId) {
                // Next(4) returns 0 for one value in four, so a red mushroom comes up about a
                // quarter of the time.
                var id = random.Next(4) == 0 ? BlockFactory.RedMushroomId : BlockFactory.BrownMushroomId;
                blocks[blockZ + (blockY << 4) + (blockX << Chunk.SIZE_YZ_BITS)] = blockDataFactory.CreateBlockData(id, 0, 31);
            }
        }

        public override DecoratorType Type {
            get { return DecoratorType.Mushroom; }
        }
    }
}
