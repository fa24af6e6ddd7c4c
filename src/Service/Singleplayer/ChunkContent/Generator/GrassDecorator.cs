/*
 * Places biome-chosen grass either into a chunk's block array or onto a live map through
 * IBlocksProcessService. In both cases it places only where the block below has the biome's
 * TopBlock id. The pair from PickRandomGrass supplies the id (First) and metadata (Second).
 */
using System;
using Planet.Service.Map;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    public class GrassDecorator : Decorator {
        private readonly Random _random = new Random();

        public override void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, Random random, int x, int y,
            int z, IBlockDataFactory blockDataFactory) {
            if (y < 2) {
                return;
            }

            var underBlockData = blocks[z + ((y - 1) << 4) + (x << Chunk.SIZE_YZ_BITS)];
            var biome = BiomeLibrary.BiomesList[biomes[x][z]];

            if (underBlockData.Id == biome.TopBlock.Id) {
                // Picked only after the match, so on this path the generation random advances only
                // on cells where grass is placed.
                var couple = biome.PickRandomGrass(random, new Vector3i(x, y, z));
                blocks[z + (y << 4) + (x << Chunk.SIZE_YZ_BITS)] = blockDataFactory.CreateBlockData(
                    couple.First, couple.Second, 31);
            }
        }

        public void Decorate(IBlocksProcessService blocksProcessService, IMap map, Vector3i pos) {
            if (pos.Y < 2) {
                return;
            }

            // Converts to chunk-local coordinates for the biome lookup and the pick; the block
            // below is read with the world position.
            var localPos = Chunk.ToLocalPosition(pos);
            var chunk = map.GetChunk(Chunk.ToChunkPosition(pos));

            var b = map.GetBlockData(pos + Vector3i.Down);

            var biome = BiomeLibrary.BiomesList[chunk.Biomes[localPos.X][localPos.Z]];
            // Unlike the chunk path, this pick happens before the TopBlock test and uses the
            // instance's own Random.
            var couple = biome.PickRandomGrass(_random, localPos);

            if (b.Id == biome.TopBlock.Id) {
                blocksProcessService.PutBlockData(couple.First, couple.Second, pos, false, true);
            }
        }

        public override DecoratorType Type {
            get {
                return DecoratorType.Grass;
            }
        }
    }
}
