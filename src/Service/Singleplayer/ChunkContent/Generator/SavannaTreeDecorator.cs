/*
 * Grows a savanna tree in two steps. IsAValidLocationForDecoration checks a spot, and
 * CreateDecorationAt builds the tree there and returns the position of each log and leaf it
 * placed. Both read and write blocks through the GrowingDecorator helpers, such as GetBlock and
 * SetBlockData.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    /// <summary>
    /// Savanna tree: a trunk of 5 to 7 logs whose last one or two logs lean one block each to a
    /// side, under a flat crown of two layers.
    /// </summary>
    public class SavannaTreeDecorator : GrowingDecorator {
        private const int TrunkLengthMin = 5;

        /// <summary>
        /// Exclusive, as Random.Next takes it.
        /// </summary>
        private const int TrunkLengthMax = 8;

        private static readonly Vector2i[] LeanDirections = {
            new Vector2i(1, 0), new Vector2i(-1, 0), new Vector2i(0, 1), new Vector2i(0, -1)
        };

        public SavannaTreeDecorator(IBlockDataFactory blockDataFactory)
            : base(blockDataFactory) {
        }

        public override DecoratorType Type {
            get { return DecoratorType.SavannaTree; }
        }

        protected override bool IsAValidLocationForDecoration(int blockX, int blockY, int blockZ) {
            // The exclusive TrunkLengthMax plus 2 reaches one cell above the highest crown layer,
            // which a 7-log trunk puts at blockY + 8.
            if (blockY < 2 || blockY + TrunkLengthMax + 2 >= Chunk.SIZE_Y)
                return false;

            // Without a map the lean and the crown must stay inside the chunk.
            if (Map == null && (blockX < TreeBorderPlace || blockZ < TreeBorderPlace ||
                                blockX >= Chunk.SIZE_X - TreeBorderPlace || blockZ >= Chunk.SIZE_Z - TreeBorderPlace))
                return false;

            var ground = GetBlock(blockX, blockY - 1, blockZ);
            if (ground.IsEmpty || ground.Id != BiomeLibrary.BiomesList[GetBiome(blockX, blockZ)].TopBlock.Id)
                return false;

            // Only the cells of the shortest trunk are checked. Higher logs, and the leaning ones,
            // that meet a block are skipped later instead of refusing the spot.
            for (var y = blockY; y < blockY + TrunkLengthMin; y++) {
                if (!GetBlock(blockX, y, blockZ).IsEmpty)
                    return false;
            }

            return true;
        }

        protected override IEnumerable<Vector3i> CreateDecorationAt(int blockX, int blockY, int blockZ, Random random) {
            var treeData = TreeData ?? BiomeLibrary.BiomesList[GetBiome(blockX, blockZ)].PickRandomTree(random, new Vector3i(blockX, blockY, blockZ));
            var trunkLength = random.Next(TrunkLengthMin, TrunkLengthMax);
            // leanFrom is one or two less than trunkLength. For example, a trunk of 6 with Next
            // returning 2 gives leanFrom 4, so logs 4 and 5 each shift one more block to the side,
            // ending two blocks off the base.
            var leanFrom = trunkLength - random.Next(1, 3);
            var lean = LeanDirections[random.Next(LeanDirections.Length)];
            var placed = new List<Vector3i>();

            // x and z follow the trunk's current column. After the loop they hold the column of
            // the last log, which is where the crown is centred.
            int x = blockX, z = blockZ;
            for (var i = 0; i < trunkLength; i++) {
                if (i >= leanFrom) {
                    x += lean.X;
                    z += lean.Z;
                }

                var y = blockY + i;
                // An occupied cell is left as it is, so that log is missing from the trunk and
                // from the returned list.
                if (!GetBlock(x, y, z).IsEmpty)
                    continue;

                SetBlockData(x, y, z, treeData.TreeLogId, treeData.LogMetadata);
                placed.Add(new Vector3i(x, y, z));
            }

            // The crown sits on the last log: a 5x5 layer and a 3x3 layer above it, both without
            // corners.
            var crownY = blockY + trunkLength;
            // Layer 0 has radius 2 and layer 1 has radius 1. Skipping the cells where both offsets
            // equal the radius leaves 21 cells in the first layer and a plus of 5 cells in the
            // second.
            for (var layer = 0; layer < 2; layer++) {
                var radius = 2 - layer;
                for (var i = x - radius; i <= x + radius; i++) {
                    for (var j = z - radius; j <= z + radius; j++) {
                        if (UnityEngine.MathU.Abs(i - x) == radius && UnityEngine.MathU.Abs(j - z) == radius)
                            continue;

                        // Blocks already in place, including the top log of a neighbouring tree,
                        // are never replaced by leaves.
                        if (!GetBlock(i, crownY + layer, j).IsEmpty)
                            continue;

                        SetBlockData(i, crownY + layer, j, treeData.LeafId, treeData.LeafMetadata);
                        placed.Add(new Vector3i(i, crownY + layer, j));
                    }
                }
            }

            return placed;
        }
    }
}
