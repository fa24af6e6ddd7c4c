using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    /// <summary>
    /// Big tree on a trunk of 2x2 logs, at blockX..blockX+1 and blockZ..blockZ+1. Subclasses give
    /// the crown in CreateLeaves and how far from the chunk's edge the trunk must stand.
    /// </summary>
    public abstract class MegaTreeDecorator : GrowingDecorator {
        protected MegaTreeDecorator(IBlockDataFactory blockDataFactory)
            : base(blockDataFactory) {
        }

        /// <summary>
        /// Without a map, the trunk keeps this many blocks from the chunk's edge so that the crown
        /// stays inside the chunk.
        /// </summary>
        protected virtual int TreeBorder {
            get { return TreeBorderPlace; }
        }

        protected virtual int TrunkLengthMin {
            get { return 6; }
        }

        /// <summary>
        /// Exclusive, as Random.Next takes it.
        /// </summary>
        protected virtual int TrunkLengthMax {
            get { return 9; }
        }

        public override DecoratorType Type {
            get { return DecoratorType.CanopyTree; }
        }

        /// <summary>
        /// Fills the empty cells of one round leaf layer centred between the four trunk logs; a
        /// radius of 0 covers just the 2x2 over the trunk.
        /// </summary>
        protected void CreateLeavesLayer(int blockX, int y, int blockZ, int radius, TreeData treeData, List<Vector3i> leaves) {
            var sqrRange = (radius + 0.75f) * (radius + 0.75f);

            for (var x = blockX - radius; x <= blockX + 1 + radius; x++) {
                for (var z = blockZ - radius; z <= blockZ + 1 + radius; z++) {
                    var diffX = x - blockX - 0.5f;
                    var diffZ = z - blockZ - 0.5f;
                    if (diffX * diffX + diffZ * diffZ > sqrRange || !GetBlock(x, y, z).IsEmpty)
                        continue;

                    SetBlockData(x, y, z, treeData.LeafId, treeData.LeafMetadata);
                    leaves.Add(new Vector3i(x, y, z));
                }
            }
        }

        protected abstract IEnumerable<Vector3i> CreateLeaves(int blockX, int blockY, int blockZ, Random random,
            int trunkLength, TreeData treeData);

        protected override bool IsAValidLocationForDecoration(int blockX, int blockY, int blockZ) {
            if (blockY < 2 || blockY + TrunkLengthMax + 2 >= Chunk.SIZE_Y)
                return false;

            if (Map == null && (blockX < TreeBorder || blockZ < TreeBorder ||
                                blockX + 1 >= Chunk.SIZE_X - TreeBorder || blockZ + 1 >= Chunk.SIZE_Z - TreeBorder))
                return false;

            for (var x = blockX; x <= blockX + 1; x++) {
                for (var z = blockZ; z <= blockZ + 1; z++) {
                    // Each trunk log needs the biome's top block under it and clear space above.
                    var ground = GetBlock(x, blockY - 1, z);
                    if (ground.IsEmpty || ground.Id != BiomeLibrary.BiomesList[GetBiome(x, z)].TopBlock.Id)
                        return false;

                    for (var y = blockY; y < blockY + TrunkLengthMin + 2; y++) {
                        // A layer of fallen snow gives way to the trunk.
                        var cell = GetBlock(x, y, z);
                        if (!cell.IsEmpty && cell.Id != BlockFactory.SnowId)
                            return false;
                    }
                }
            }

            return true;
        }

        protected override IEnumerable<Vector3i> CreateDecorationAt(int blockX, int blockY, int blockZ, Random random) {
            var treeData = TreeData ?? BiomeLibrary.BiomesList[GetBiome(blockX, blockZ)].PickRandomTree(random, new Vector3i(blockX, blockY, blockZ));
            var trunkLength = random.Next(TrunkLengthMin, TrunkLengthMax);
            var placed = new List<Vector3i>();

            for (var x = blockX; x <= blockX + 1; x++) {
                for (var z = blockZ; z <= blockZ + 1; z++) {
                    for (var y = blockY; y < blockY + trunkLength; y++) {
                        SetBlockData(x, y, z, treeData.TreeLogId, treeData.LogMetadata);
                        placed.Add(new Vector3i(x, y, z));
                    }

                    SetHeight(x, z, blockY + trunkLength);
                }
            }

            placed.AddRange(CreateLeaves(blockX, blockY, blockZ, random, trunkLength, treeData));
            return placed;
        }
    }
}
