/*
 * Sponge block with two variants. A static name table, filled by UpdateLocalization, is shared by
 * all instances, while each instance has a texture table filled by RegisterTexture. GetFace and
 * GetName fall back to entry 0 for metadata past the end of either table. IsValidMetadata accepts
 * only 0.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

#pragma warning disable 660,661

namespace Planet.Model.Map.Block.Data
{
    public class SpongeBlock : Block
    {
        public static string[] SpongeTypes = new[] 
        {
            LangResources.Blocks.Sponge,
            LangResources.Blocks.WetSponge
        };

        /// <summary>
        /// Static, so every instance shares these names and each UpdateLocalization call overwrites
        /// them.
        /// </summary>
        public static string[] SpongeNames = new string[SpongeTypes.Length];

        /// <summary>
        /// Texture names in SpongeTypes order.
        /// </summary>
        private static readonly string[] TexturesName = new[] { "sponge", "missing_block" };

        private readonly Rect[] _textures = new Rect[2];

        public SpongeBlock(byte id)
            : base(id, BlockMaterial.Sponge)
        {
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
            byte metaData = 0)
        {
            // E.g. metaData 5 returns the first texture.
            return _textures.Length > metaData ? _textures[metaData] : _textures[0];
        }

        public override int SubBlocksCount
        {
            get
            {
                return SpongeTypes.Length;
            }
        }

        public override bool IsValidMetadata(short metadata)
        {
            // Only metadata 0 passes, even though two variants are listed.
            return metadata == 0;
        }

        public override string GetName(byte metaData = 0)
        {
            return SpongeTypes.Length > metaData ? SpongeNames[metaData] : SpongeNames[0];
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            for (var i = 0; i < SpongeTypes.Length; i++)
            {
                _textures[i] = atlasResources.GetBlockTextureRect(TexturesName[i]);
            }
        }

        public override void UpdateLocalization()
        {
            for (var i = 0; i < SpongeTypes.Length; i++)
            {
                SpongeNames[i] = LangResources.Get(SpongeTypes[i], "Blocks");
            }
        }
    }
}
