/*
 * Fills a chunk with flat ground that has the same shape in every column. Each column gets
 * _bedrock at y 0, _dirt from y 1 to 48, _dirtWithGrass at y 49, and Light 31 on every cell above.
 * Every placed ground block gets sky light 0, and each column's height map entry is 50. The three
 * block types are taken from the block set at indices 7, 2 and 3 in the constructor.
 */
using System;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    public class FlatTerrainGenerator : ITerrainGenerationMethod {
        private readonly IMap _map;
        private readonly Block _bedrock;
	    private readonly Block _dirtWithGrass;
	    private readonly Block _dirt;

        public const int GroundHeight = 49;

        public FlatTerrainGenerator(IMap map, IBlockSet blockSet) {
            if (map == null) {
                throw new ArgumentNullException("map");
            }
            _map = map;
			_bedrock = blockSet[7];
            _dirtWithGrass = blockSet[2];
            _dirt = blockSet[3];
        }

        public void GenerateTerrain(Vector2i position, int noiseBlockOffset, IChunkContent chunkContent, int[] biomes)
        {
            // Positions the map rejects leave chunkContent untouched.
            if (!_map.IsCorrectChunkPosition(position)) {
                return;
            }
			for (var x = 0; x < 16; x++) {
	            // The x slab offset is computed once per column row and added to every index
	            // below.
	            var chunkBlockOffset = x << Chunk.SIZE_YZ_BITS;
				for (var z = 0; z < 16; z++) {
                    bool isSkylit = true;
                    chunkContent.Blocks[z + chunkBlockOffset] = new BlockData(_bedrock, 0) {SkyLight = 0};
                    // Runs from Chunk.SIZE_Y - 1 down to 50 and changes only Light on the existing
                    // entries above the ground.
                    for (int y = Chunk.SIZE_Y - 1; y > GroundHeight; y--) {
                        chunkContent.Blocks[z + (y << 4) + chunkBlockOffset].Light = 31;
                    }
                    // The loop starts at GroundHeight, so the else branch runs first and clears
                    // isSkylit; every ground block therefore gets SkyLight 0. y 0 is left to the
                    // bedrock written above.
                    for (int y = GroundHeight; y > 0; y--) {
                        Block selected;
                        if (y < GroundHeight) {
                            selected = _dirt;
                        }
                        else {
                            isSkylit = false;
                            selected = _dirtWithGrass;
                            // Stores 50, one above the top solid block at 49.
                            chunkContent.HeightMap[x][z] = 50;
                        }
                        var blockDataTwo = new BlockData(selected, 0)
                        {
                            SkyLight = isSkylit ? (byte)15 : (byte)0,
                            BlockLight = 0
                        };
                        chunkContent.Blocks[z + (y << 4) + chunkBlockOffset] = blockDataTwo;
                    }
				}
			}
        }

        public void ReplaceBiomeBlocks(Vector2i position, int seed, IChunkContent chunkContent, int[] biomes)
        {
        }
    }
}
