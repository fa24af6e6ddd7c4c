/*
 * Grows a tree through StandardTreeDecorator, changing only the trunk length bounds and the leaf
 * shape; IsMega switches both to a larger form. Both leaf hooks run the same layered routine. It
 * writes id 18 with metadata 2 into cells that are empty or already hold id 18, and returns the
 * positions it wrote.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    public class BirchDecorator : StandardTreeDecorator {
        protected bool IsMega;

        public BirchDecorator(IBlockDataFactory blockDataFactory, bool isMega) : base(blockDataFactory) {
            IsMega = isMega;
        }

        /// <summary>
        /// With IsMega the bounds become 11 to 20; otherwise the base bounds apply.
        /// </summary>
        protected override int TrunkLengthMax {
            get { return IsMega ? 20 : base.TrunkLengthMax; }
        }

        protected override int TrunkLengthMin {
            get { return IsMega ? 11 : base.TrunkLengthMin; }
        }

        protected override IEnumerable<Vector3i> CreateLeaves(int blockX, int blockY, int blockZ, Random random, int trunkLength,
            TreeData treeData) {
            var leaves = new List<Vector3i>();

            // Next(5)+3 gives 3 to 7 when mega and Next(3)+3 gives 3 to 5 otherwise; the loop
            // below covers leafHeight+1 layers ending at the trunk top.
            var leafHeight = random.Next(IsMega ? 5 : 3) + 3;

            for (var i = blockY + trunkLength - leafHeight; i <= blockY + trunkLength; ++i) {
                var l = i - (blockY + trunkLength);
                // l is 0 at the top and negative below, and integer division truncates toward
                // zero, so the half-width grows every two layers: l 0 and -1 give k 1, l -2 and -3
                // give k 2, l -4 gives k 3.
                var k = 1 - l / 2;

                for (var i1 = blockX - k; i1 <= blockX + k; ++i1) {
                    var j1 = i1 - blockX;

                    for (var k1 = blockZ - k; k1 <= blockZ + k; ++k1) {
                        var l1 = k1 - blockZ;

                        // Corner cells of each square are always dropped on the top layer and
                        // dropped with half chance on other layers, which rounds the canopy.
                        if (UnityEngine.MathU.Abs(j1) == k && UnityEngine.MathU.Abs(l1) == k && (random.Next(2) == 0 || l == 0))
                            continue;

                        var block = GetBlock(i1, i, k1);

                        // Existing blocks other than id 18 are left in place.
                        if (!block.IsEmpty && block.Id != 18) continue;

                        SetBlockData(i1, i, k1, 18, 2);
                        leaves.Add(new Vector3i(i1, i, k1));
                    }
                }
            }

            return leaves;
        }

        protected override IEnumerable<Vector3i> CreateLeavesSphere(int blockX, int blockY, int blockZ, Random random,
            int trunkLength, TreeData treeData) {
            return CreateLeaves(blockX, blockY, blockZ, random, trunkLength, treeData);
        }
    }
}
