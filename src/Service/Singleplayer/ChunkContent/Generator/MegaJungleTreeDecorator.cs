using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    /// <summary>
    /// Tall jungle tree: a 2x2 trunk of 10 to 19 logs under a wide, flat-topped crown of four
    /// layers.
    /// </summary>
    public class MegaJungleTreeDecorator : MegaTreeDecorator {
        /// <summary>
        /// Radius of each crown layer, from two below the top of the trunk upwards.
        /// </summary>
        private static readonly int[] CrownRadiuses = {2, 3, 3, 2};

        public MegaJungleTreeDecorator(IBlockDataFactory blockDataFactory)
            : base(blockDataFactory) {
        }

        protected override int TrunkLengthMin {
            get { return 10; }
        }

        protected override int TrunkLengthMax {
            get { return 20; }
        }

        public override DecoratorType Type {
            get { return DecoratorType.MegaJungle; }
        }

        protected override IEnumerable<Vector3i> CreateLeaves(int blockX, int blockY, int blockZ, Random random, int trunkLength,
            TreeData treeData) {
            var leaves = new List<Vector3i>();
            var top = blockY + trunkLength;

            for (var i = 0; i < CrownRadiuses.Length; i++) {
                CreateLeavesLayer(blockX, top - 2 + i, blockZ, CrownRadiuses[i], treeData, leaves);
            }

            return leaves;
        }
    }
}
