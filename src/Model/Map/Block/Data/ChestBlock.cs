/*
 * Defines a wooden, directional container block that can be opened. Its faces are rotated by
 * direction before the texture lookup. It cannot be placed on a bottom side or against another
 * chest.
 */
using UnityEngine;

using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
    public class ChestBlock : DirectionalBlock
    {
        protected Rect TextureSide;
        protected Rect TextureTop;
        protected Rect TextureFront;

        public ChestBlock(byte id) : base(id, BlockMaterial.Wood)
        {
            BlockContainer = true;
        }

        /// <summary>
        /// Rejects a hit on the bottom side, and a hit whose block at hitPosition is already a
        /// chest.
        /// </summary>
        public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            var bl = !(map.GetBlock(hitPosition.X, hitPosition.Y, hitPosition.Z) is ChestBlock);

            return base.CanBePlaced(map, side, hitPosition) && side != CardinalDirections.Bottom && bl;
        }

        public override void RegisterTexture(Atlas.IAtlasResources atlasResources)
        {
            TextureSide = atlasResources.GetBlockTextureRect(TexturesName.ChestSide);
            TextureTop = atlasResources.GetBlockTextureRect(TexturesName.ChestTop);
            TextureFront = atlasResources.GetBlockTextureRect(TexturesName.ChestFront);
        }

        /// <summary>
        /// After TransformFace applies dir, Back shows the front texture and Top the top texture.
        /// All others, Bottom included, show the side texture.
        /// </summary>
        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            face = TransformFace(face, dir);
            return face == CubeFace.Back ? TextureFront :
                face == CubeFace.Top ? TextureTop :
                    TextureSide;
        }

        public override bool CanBeOpen
        {
            get { return true; }
        }
    }
}
