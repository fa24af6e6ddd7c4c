using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    /// <summary>
    /// Big conifer of spruce wood on a 2x2 trunk. The pine wears a short cone of leaves at its
    /// top; the spruce (isSpurce) a cone reaching down most of the trunk, ruffled by layers that
    /// alternate in width.
    /// </summary>
    public class MegaPineTreeDecorator : MegaTreeDecorator {
        private const byte SpruceMetadata = 1;

        /// <summary>
        /// The widest layer keeps the crown inside the chunk border.
        /// </summary>
        private const int MaxRadius = 3;

        private readonly bool _isSpurce;

        public MegaPineTreeDecorator(IBlockDataFactory blockDataFactory, bool isSpurce)
            : base(blockDataFactory) {
            _isSpurce = isSpurce;
        }

        protected override int TrunkLengthMin {
            get { return 13; }
        }

        protected override int TrunkLengthMax {
            get { return 18; }
        }

        public override DecoratorType Type {
            get { return _isSpurce ? DecoratorType.MegaSpurceTree : DecoratorType.MegaPineTree; }
        }

        protected override IEnumerable<Vector3i> CreateDecorationAt(int blockX, int blockY, int blockZ, Random random) {
            // On the generation path the tree is always of spruce wood, whatever the biome's tree.
            TreeData = TreeData ?? new TreeData(BlockFactory.WoodId, SpruceMetadata, BlockFactory.LeavesId, SpruceMetadata);
            return base.CreateDecorationAt(blockX, blockY, blockZ, random);
        }

        protected override IEnumerable<Vector3i> CreateLeaves(int blockX, int blockY, int blockZ, Random random, int trunkLength,
            TreeData treeData) {
            var leaves = new List<Vector3i>();
            var top = blockY + trunkLength;
            var crownDepth = _isSpurce ? trunkLength - 3 : random.Next(5, 8);

            for (var depth = 0; depth <= crownDepth; depth++) {
                var radius = Math.Min(MaxRadius, depth / 2);
                if (_isSpurce && depth % 2 == 1 && radius > 0)
                    radius--;

                CreateLeavesLayer(blockX, top - depth, blockZ, radius, treeData, leaves);
            }

            return leaves;
        }
    }
}
