/*
 * A block with one texture for its top and bottom and another shared by all four sides, both
 * looked up from the atlas by name.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class BoneBlock : Block
    {
        private const string BoneSide = "bone_side";
        private const string BoneTop = "bone_top";
        private Rect _sideTextures;
        private Rect _topTexture;
        public BoneBlock(byte id, BlockMaterial material) : base(id, material)
        {
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
            byte metaData = 0)
        {
            // Direction and metadata do not affect which texture is chosen.
            if (face == CubeFace.Top || face == CubeFace.Bottom)
            {
                return _topTexture;
            }

            return _sideTextures;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _topTexture = atlasResources.GetBlockTextureRect(BoneTop);
            _sideTextures = atlasResources.GetBlockTextureRect(BoneSide);
        }
    }
}
