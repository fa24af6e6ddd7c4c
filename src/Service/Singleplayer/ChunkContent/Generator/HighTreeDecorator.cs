/*
 * Grows a tall StandardTreeDecorator tree with HeightAbove 20 and trunk length bounds 16 and 22.
 * It replaces the leaf sphere with a stacked square crown that widens and then narrows. The crown
 * writes id 18 into empty cells and returns their positions. The single block on the trunk top is
 * written but not returned.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    public class HighTreeDecorator : StandardTreeDecorator {
        public HighTreeDecorator(IBlockDataFactory blockDataFactory)
            : base(blockDataFactory) {
        }

        protected override int HeightAbove {
            get { return 20; }
        }

        protected override int TrunkLengthMin {
            get { return 16; }
        }

        protected override int TrunkLengthMax {
            get { return 22; }
        }

        /// <summary>
        /// Trace with blockY 0 and trunkLength 18. The top block is at y 18, and the layers run
        /// from y 17 down to 7, because the loop stops at trunkLength / 3 = 6. The radius is 1 for
        /// y 17 to 15, 2 for y 14 to 12, 3 for y 11 to 9, and 2 for y 8 and 7.
        /// </summary>
        protected override IEnumerable<Vector3i> CreateLeavesSphere(int blockX, int blockY, int blockZ, Random random,
            int trunkLength, TreeData treeData) {
            var leaves = new List<Vector3i>();

            SetBlockData(blockX, blockY + trunkLength, blockZ, 18);
            var radius = 1;
            var radiusIterations = 0;
            for (var yy = (blockY + trunkLength) - 1; yy > blockY + (trunkLength / 3); yy--) {
                for (var xx = blockX - radius; xx <= blockX + radius; xx++) {
                    for (var zz = blockZ - radius; zz <= blockZ + radius; zz++) {
                        if (!GetBlock(xx, yy, zz).IsEmpty)
                            continue;
                        leaves.Add(new Vector3i(xx, yy, zz));
                        SetBlockData(xx, yy, zz, 18);
                    }
                }
                // Every third layer the radius changes by one. It grows while yy is at or above
                // blockY + 2 * trunkLength / 3 and shrinks below that.
                radius += (yy < (blockY + (2 * trunkLength / 3))) ? -((++radiusIterations % 3 == 0) ? 1 : 0) : ((++radiusIterations % 3 == 0) ? 1 : 0);
            }
            return leaves;
        }

        public override DecoratorType Type {
            get {
                return DecoratorType.HighTree;
            }
        }
    }
}
