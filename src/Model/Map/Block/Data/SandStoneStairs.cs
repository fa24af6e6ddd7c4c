/*
 * Sandstone stairs whose top face, or whose bottom face when bit 0x4 of the metadata is set, uses
 * the matching top texture instead of the side texture from StairsBlock. RegisterTexture keeps
 * that texture at full size, plus copies scaled to half width, half height and both. GetFace
 * returns the full texture and GetTopFace returns one of the scaled copies; both defer to the base
 * class for every other face.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using Planet.Tools;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class SandStoneStairs : StairsBlock
    {
        private Rect _topTexture;
        private Rect _topTextureScaleX;
        private Rect _topTextureScaleXY;
        private Rect _topTextureScaleY;

        public SandStoneStairs(byte id, BlockMaterial blockMaterial)
            : base(id, blockMaterial)
        {
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            base.RegisterTexture(atlasResources);


            // Derives the top texture name from the side name, e.g. "sandstone_side" becomes
            // "sandstone_top".
            var topTextureName = TextureName.Replace("side", "top");
            _topTexture = atlasResources.GetBlockTextureRect(topTextureName);
            _topTextureScaleY = atlasResources.GetBlockTextureRect(topTextureName).Scale(1, .5f);
            _topTextureScaleX = atlasResources.GetBlockTextureRect(topTextureName).Scale(.5f, 1);
            _topTextureScaleXY = atlasResources.GetBlockTextureRect(topTextureName).Scale(.5f, .5f);
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
            byte metaData = 0)
        {
            // When bit 0x4 is set, the top texture moves from the top face to the bottom face.
            var halfSlab = (metaData & 0x4) == 0x4;
            if (halfSlab && face == CubeFace.Bottom || !halfSlab && face == CubeFace.Top)
            {
                return _topTexture;
            }

            return base.GetFace(face, dir, metaData);
        }

        public override Rect GetTopFace(CubeFace face, BlockData blockData, bool isScaleXY = false)
        {
            var halfSlab = (blockData.Metadata & 0x4) == 0x4;
            if (halfSlab && face == CubeFace.Bottom || !halfSlab && face == CubeFace.Top)
            {
                // With isScaleXY the quarter-size copy is used whatever the stair's data bits are.
                if (isScaleXY)
                {
                    return _topTextureScaleXY;
                }

                // The low two bits of Data choose the cut: values 2 and 3 halve the height, 0 and
                // 1 halve the width.
                switch (blockData.Data & 0x3)
                {
                    case 2:
                    case 3:
                        return _topTextureScaleY;
                    case 0:
                    case 1:
                        return _topTextureScaleX;
                    default:
                        return _topTextureScaleY;
                }
            }

            return base.GetTopFace(face, blockData, isScaleXY);
        }
    }
}
