/*
 * Describes sandstone with three variants picked by metadata, each with its own side texture and
 * localized name. The block comes in a plain or a red form, chosen once from the id in the
 * constructor. RegisterTexture fills the side textures and the shared top texture from the atlas,
 * and UpdateLocalization fills the names. GetFace and GetName only read those arrays, so both must
 * run first, or they return default rectangles and null names.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class SandStoneBlock : Block
    {
        /// <summary>
        /// Side texture names in the same order as SandstoneTypes; the red form prefixes each one
        /// with "red_".
        /// </summary>
        private static readonly string[] TextureNames
            = { "sandstone_side", "sandstone_chieseled", "sandstone_smooth" };

        private static readonly string[] SandstoneTypes = new string[]
                {
                    LangResources.Blocks.SandStone,
                    LangResources.Blocks.ChiseledSandstone,
                    LangResources.Blocks.SmoothSandStone
                };

        /// <summary>
        /// Switches both the texture names and the localization keys to their red-prefixed forms.
        /// </summary>
        private readonly bool _isRedSandStone;
        private readonly string[] _sandstoneNames = new string[SandstoneTypes.Length];
        private readonly Rect[] _sideTextures = new Rect[SandstoneTypes.Length];
        private Rect _topTexture;

        public SandStoneBlock(byte id)
            : base(id, BlockMaterial.Stone)
        {
            // Only id 179 selects the red form.
            _isRedSandStone = id == 179;
        }

        public override Rect GetFace(Enums.CubeFace face, Enums.CardinalDirections dir
            = Enums.CardinalDirections.North, byte metaData = 0)
        {
            // Metadata wraps modulo the three variants, so metaData 4 picks index 1.
            var index = metaData % _sideTextures.Length;
            switch (face)
            {
                case Enums.CubeFace.Top:
                    return _topTexture;
                case Enums.CubeFace.Bottom:
                    // The bottom shows the plain side texture only for variant 0; every other
                    // metadata shows the top texture underneath.
                    return metaData == 0 ? _sideTextures[0] : _topTexture;
                default:
                    return _sideTextures[index];
            }
        }

        public override int SubBlocksCount
        {
            get
            {
                return SandstoneTypes.Length;
            }
        }

        public override string GetName(byte metaData = 0)
        {
            // Metadata past the variant count falls back to the first name, so metaData 5 returns
            // entry 0.
            return SandstoneTypes.Length > metaData ? _sandstoneNames[metaData] : _sandstoneNames[0];
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            for (var index = 0; index < TextureNames.Length; index++)
            {
                _sideTextures[index] = atlasResources.GetBlockTextureRect(
                    _isRedSandStone ? "red_" + TextureNames[index] : TextureNames[index]);
            }

            _topTexture = atlasResources.GetBlockTextureRect(_isRedSandStone ? "red_sandstone_top" : "sandstone_top");
        }

        public override void UpdateLocalization()
        {
            for (var i = 0; i < SandstoneTypes.Length; i++)
            {
                _sandstoneNames[i] = LangResources.Get(_isRedSandStone ? "RED_" + SandstoneTypes[i] : SandstoneTypes[i], "Blocks");
            }
        }
    }
}
