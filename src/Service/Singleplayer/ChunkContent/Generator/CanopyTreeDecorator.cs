/*
 * Grows a MegaTreeDecorator tree with a TreeBorder of 6 and a flat, patchy crown in two layers.
 * The top layer is at the trunk top and the second layer is one below it. Leaves use the id and
 * metadata from treeData and are written only into empty cells. The written positions are
 * returned.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    public class CanopyTreeDecorator : MegaTreeDecorator {
        public CanopyTreeDecorator(IBlockDataFactory blockDataFactory)
            : base(blockDataFactory) {
        }

        protected override int TreeBorder {
            get { return 6; }
        }

        protected override IEnumerable<Vector3i> CreateLeaves(int blockX, int blockY, int blockZ, Random random, int trunkLength,
            TreeData treeData) {
            var leaves = new List<Vector3i>();

            var x = blockX;
            var z = blockZ;

            var topHeight = (blockY + trunkLength);

            // The offsets -1 to 2 on each axis form a 4 by 4 grid around the origin. The central 2
            // by 2 (offsets 0 and 1 on both axes) is skipped. Each of the other 12 offsets grows a
            // patch only when Next(3) returns 0, which is a one-in-three chance.
            for (var widthOffset = -1; widthOffset <= 2; ++widthOffset) {
                for (var lengthOffset = -1; lengthOffset <= 2; ++lengthOffset) {
                    if ((widthOffset >= 0 && widthOffset <= 1 && lengthOffset >= 0 && lengthOffset <= 1) ||
                        random.Next(3) > 0)
                        continue;

                    // Each chosen offset gets a 3 by 3 patch on the top layer.
                    for (var i2 = -1; i2 <= 1; ++i2) {
                        for (var k2 = -1; k2 <= 1; ++k2) {
                            if (!GetBlock(x + widthOffset + i2, topHeight, z + lengthOffset + k2).IsEmpty)
                                continue;

                            SetBlockData(x + widthOffset + i2, topHeight, z + lengthOffset + k2, treeData.LeafId,
                                treeData.LeafMetadata);
                            leaves.Add(new Vector3i(x + widthOffset + i2, topHeight, z + lengthOffset + k2));
                        }
                    }

                    // It also gets a 5 by 5 patch with its four corners removed (21 cells) one
                    // layer lower, so the lower layer spreads wider than the top.
                    for (var i2 = -2; i2 <= 2; ++i2) {
                        for (var k2 = -2; k2 <= 2; ++k2) {
                            if ((UnityEngine.MathU.Abs(i2) == 2 && UnityEngine.MathU.Abs(k2) == 2) || !GetBlock(x + widthOffset + i2, topHeight - 1, z + lengthOffset + k2).IsEmpty)
                                continue;

                            SetBlockData(x + widthOffset + i2, topHeight - 1, z + lengthOffset + k2,
                                treeData.LeafId, treeData.LeafMetadata);
                            leaves.Add(new Vector3i(x + widthOffset + i2, topHeight - 1, z + lengthOffset + k2));
                        }
                    }
                }
            }
            return leaves;
        }
    }
}
