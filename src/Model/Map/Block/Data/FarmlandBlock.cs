/*
 * Farmland block of dirt material. Its top face shows a dry or wet rect chosen by metadata, and
 * every other face uses the dirt rect.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class FarmlandBlock : Block
    {
        private Rect _farmlandDry;
        private Rect _farmlandWet;

        private Rect _dirt;

        public FarmlandBlock(byte id) : base(id, BlockMaterial.Dirt)
        {
        }

        public override bool IsValidMetadata(short metadata)
        {
            // Valid metadata runs from 0 to 2.
            return metadata <= 2;
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
            byte metaData = 0)
        {
            // On the top face, metadata 2 gives the wet rect and 0 or 1 gives the dry one. Every
            // other face is dirt. Example: metadata 1 on Top gives _farmlandDry.
            return face == CubeFace.Top && metaData > 1 ? _farmlandWet :
                face == CubeFace.Top ? _farmlandDry : _dirt;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _farmlandDry = atlasResources.GetBlockTextureRect("farmland_dry");
            _farmlandWet = atlasResources.GetBlockTextureRect("farmland_wet");

            _dirt = atlasResources.GetBlockTextureRect("dirt");
        }
    }
}
