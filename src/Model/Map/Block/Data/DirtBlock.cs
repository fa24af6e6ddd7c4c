/*
 * Dirt block with three variants chosen by metadata: 0 plain, 1 coarse and 2 podzol, each with its
 * own texture and localized name. RegisterTexture and UpdateLocalization fill the cached rects and
 * strings that GetFace and GetName return, so until those run the fields hold default values.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class DirtBlock : Block
    {
        #region ctor

        public DirtBlock(byte id) : base(id, BlockMaterial.Dirt)
        {
        }

        #endregion

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            switch (metaData)
            {
                case 0:
                    return _dirtTexture;
                case 1:
                    return _coarseTexture;
                case 2:
                    // Podzol shows its own top texture, plain dirt underneath and the podzol side
                    // texture on the four sides.
                    return face == CubeFace.Top
                        ? _podzolTexture
                        : face == CubeFace.Bottom
                            ? _dirtTexture
                            : _podzolSideTexture;
                // Unknown metadata falls back to plain dirt, the same as in GetName.
                default:
                    return _dirtTexture;
            }
        }

        private Rect _dirtTexture;
        private Rect _coarseTexture;
        private Rect _podzolTexture;
        private Rect _podzolSideTexture;

        #region SubBlock

        public override int SubBlocksCount
        {
            get { return 3; }
        }

        public override bool IsValidMetadata(short metadata)
        {
            // Accepts only values below the variant count of three returned by SubBlocksCount.
            return metadata < SubBlocksCount;
        }

        #endregion

        #region Atlasable

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _dirtTexture = atlasResources.GetBlockTextureRect("dirt");
            _coarseTexture = atlasResources.GetBlockTextureRect("coarse_dirt");
            _podzolTexture = atlasResources.GetBlockTextureRect("podzol_top");
            _podzolSideTexture = atlasResources.GetBlockTextureRect("podzol_side");
        }

        #endregion

        private string _dirtString;
        private string _coarseString;
        private string _podzolString;

        public override string GetName(byte metaData = 0)
        {
            switch (metaData)
            {
                case 0:
                    return _dirtString;
                case 1:
                    return _coarseString;
                case 2:
                    return _podzolString;
                default:
                    return _dirtString;
            }
        }

        public override void UpdateLocalization()
        {
            // Fills the names that GetName returns; GetName gives null for every variant until
            // this has run.
            _dirtString = LangResources.Get(LangResources.Blocks.Dirt, "Blocks");
            _coarseString = LangResources.Get(LangResources.Blocks.CoarseDirt, "Blocks");
            _podzolString = LangResources.Get(LangResources.Blocks.Podzol, "Blocks");
        }
    }
}
