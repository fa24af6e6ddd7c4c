/*
 * Places a biome-chosen flower either into a chunk's block array during generation or onto a live
 * map through IBlocksProcessService. Both paths look up the cell's biome and ask it for an id and
 * metadata pair through PickRandomFlower. The flower is placed only when the block below has the
 * biome's TopBlock id.
 */
using System;
using Planet.Service.Map;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    public class FlowerDecorator : Decorator {
        /// <summary>
        /// The map path draws from this instance generator, not from a caller's Random.
        /// </summary>
        private Random _random = new Random();
        public override void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, Random random, int x, int y,
            int z, IBlockDataFactory blockDataFactory) {
            if (y < 2) {
                return;
            }

            var b = blocks[z + ((y - 1) << 4) + (x << Chunk.SIZE_YZ_BITS)];
            var biome = BiomeLibrary.BiomesList[biomes[x][z]];
            // Picked before the TopBlock check, so the supplied random advances even when nothing
            // is placed.
            var couple = biome.PickRandomFlower(random, new Vector3i(x, y, z));

            if (b.Id == biome.TopBlock.Id) {
                blocks[z + (y << 4) + (x << Chunk.SIZE_YZ_BITS)] = blockDataFactory.CreateBlockData(
                    couple.First, couple.Second, 31);
            }
        }

        public void Decorate(IBlocksProcessService blocksProcessService, IMap map, Vector3i pos) {
            if (pos.Y < 2) {
                return;
            }

            // World position is split into a chunk position and a local position; the biome is
            // read from that chunk at the local x and z.
            var localPos = Chunk.ToLocalPosition(pos);
            var chunk = map.GetChunk(Chunk.ToChunkPosition(pos));

            var b = map.GetBlockData(pos + Vector3i.Down);
            var biome = BiomeLibrary.BiomesList[chunk.Biomes[localPos.X][localPos.Z]];
            // Receives the chunk-local position, not the world position.
            var couple = biome.PickRandomFlower(_random, localPos);

            if (b.Id == biome.TopBlock.Id) {
                blocksProcessService.PutBlockData(couple.First, couple.Second, pos, false, true);
            }
        }

        public override DecoratorType Type {
            get {
                return DecoratorType.Flower;
            }
        }
    }
}
