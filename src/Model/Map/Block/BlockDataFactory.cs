/*
 * Builds BlockData values whose flag bits come from the Block registered for the id in IBlockSet.
 * Every overload ORs the solid, transparent-texture and visible flags onto the data the caller
 * passes, so flags the caller already set are never cleared. The overloads differ in how they
 * treat id 0, an unknown id, and light.
 */
using Planet.Model.Map.Block;
using UnityEngine;

namespace Planet.Model.Map.Block
{
    public class BlockDataFactory : IBlockDataFactory
    {
        /// <summary>
        /// Must match the bits that BlockData reads in IsTransparent, IsBlockVisible and
        /// IsTransparentTexture.
        /// </summary>
        public const byte SolidBlockMask = 0x80;
        public const byte VisibleBlockMask = 0x40;
        public const byte TransparentTextureMask = 0x20;

        private readonly IBlockSet _blockSet;

        public BlockDataFactory(IBlockSet blockSet)
        {
            _blockSet = blockSet;
        }

        /// <summary>
        /// Neighbour cells with this id make Block.GetVisibleFaces set bit 128.
        /// </summary>
        public static readonly BlockData StubBlockData = new BlockData(0xFF);

        /// <summary>
        /// Id 0 keeps data 0. An id with no registered block gets only the transparent-texture
        /// flag. Example: an opaque block without a transparent texture gets 0x80 | 0x40 = 0xC0.
        /// </summary>
        public BlockData CreateBlockData(byte blockId)
        {
            byte data = 0;

            if (blockId != 0) {
                Block block = _blockSet[blockId];

                if (block != null) {
                    if (!block.IsTransparent) {
                        data |= SolidBlockMask;
                    }

                    if (block.IsTransparentTexture) {
                        data |= TransparentTextureMask;
                    }

                    data |= VisibleBlockMask;
                } else {
                    data |= TransparentTextureMask;
                }
            }

            return new BlockData(blockId, data);
        }

        /// <summary>
        /// With the default light of a new block.
        /// </summary>
        public BlockData CreateBlockData(byte blockId, byte data)
        {
            // Passes sky and block light 1, which pack to 0x11.
            return CreateBlockData(blockId, data, 1, 1);
        }

        public BlockData CreateBlockData(byte blockId, byte data, byte skyLight, byte blockLight)
        {
            if (blockId != 0) {
                Block block = _blockSet[blockId];

                if (block != null) {
                    if (!block.IsTransparent) {
                        data |= SolidBlockMask;
                    }

                    if (block.IsTransparentTexture) {
                        data |= TransparentTextureMask;
                    }

                    data |= VisibleBlockMask;
                } else {
                    data |= TransparentTextureMask;
                }
            }

            return new BlockData(blockId, data, skyLight, blockLight);
        }

        /// <summary>
        /// There is no null check on the block. Unlike the id-based overloads, id 0 here receives
        /// the transparent-texture flag. Light is 0x11.
        /// </summary>
        public BlockData CreateBlockData(Block block, byte data = 0)
        {
            byte blockId = block.Id;

            if (blockId != 0) {
                if (!block.IsTransparent) {
                    data |= SolidBlockMask;
                }

                if (block.IsTransparentTexture) {
                    data |= TransparentTextureMask;
                }

                data |= VisibleBlockMask;
            } else {
                data |= TransparentTextureMask;
            }

            return new BlockData(block, data);
        }

        /// <summary>
        /// Id 0 is looked up in the set as well. When the set returns null, no flags are added and
        /// the constructor stores id 0 in place of blockId.
        /// </summary>
        public BlockData CreateBlockData(byte blockId, byte data, byte light)
        {
            Block block = _blockSet[blockId];

            if (block != null) {
                if (!block.IsTransparent) {
                    data |= SolidBlockMask;
                }

                if (block.IsTransparentTexture) {
                    data |= TransparentTextureMask;
                }

                data |= VisibleBlockMask;
            }

            return new BlockData(block, data, light);
        }
    }
}
