using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    /// <summary>
    /// Jungle bush: a stump of one log with a low mound of leaves over it, three layers that
    /// narrow from a radius of 2 to a single leaf.
    /// </summary>
    public class ShrubTreeDecorator : StandardTreeDecorator {
        public ShrubTreeDecorator(IBlockDataFactory blockDataFactory) : base(blockDataFactory) {
        }

        protected override int TrunkLengthMin {
            get { return 1; }
        }

        protected override int TrunkLengthMax {
            get { return 2; }
        }

        protected override int HeightAbove {
            get { return 3; }
        }

        public override DecoratorType Type {
            get { return DecoratorType.ShrubTree; }
        }

        protected override IEnumerable<Vector3i> CreateLeaves(int blockX, int blockY, int blockZ, Random random, int trunkLength,
            TreeData treeData) {
            var leaves = new List<Vector3i>();

            for (var layer = 0; layer < 3; layer++) {
                var y = blockY + trunkLength + layer;
                var radius = 2 - layer;

                for (var x = blockX - radius; x <= blockX + radius; x++) {
                    for (var z = blockZ - radius; z <= blockZ + radius; z++) {
                        // The corners of the wider layers are dropped at random, which rounds the
                        // mound.
                        if (radius > 0 && UnityEngine.MathU.Abs(x - blockX) == radius && UnityEngine.MathU.Abs(z - blockZ) == radius &&
                            random.Next(2) == 0)
                            continue;

                        if (!GetBlock(x, y, z).IsEmpty)
                            continue;

                        SetBlockData(x, y, z, treeData.LeafId, treeData.LeafMetadata);
                        leaves.Add(new Vector3i(x, y, z));
                    }
                }
            }

            return leaves;
        }

        /// <summary>
        /// A bush has only the one shape.
        /// </summary>
        protected override IEnumerable<Vector3i> CreateLeavesSphere(int blockX, int blockY, int blockZ, Random random,
            int trunkLength, TreeData treeData) {
            return CreateLeaves(blockX, blockY, blockZ, random, trunkLength, treeData);
        }
    }
}
