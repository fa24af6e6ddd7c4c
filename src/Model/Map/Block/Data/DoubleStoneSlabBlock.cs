/*
 * Full-cube, opaque form of the stone slab family. It reuses the base slab textures with every
 * side rect stretched to double height, and reports a full-size block. Its 16-entry name table
 * hides the base table and is localized into a per-instance array that BlockStepNames exposes.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Tools;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class DoubleStoneSlabBlock : StoneSlabBlock
    {
        /// <summary>
        /// The new modifier hides StoneSlabBlock.BlockStepTypes, so code that reads it through the
        /// base type sees the base table. SubBlocksCount and UpdateLocalization here use this
        /// 16-entry table.
        /// </summary>
        public new static string[] BlockStepTypes =
        {
            LangResources.Blocks.DoubleStoneSlab,
            LangResources.Blocks.DoubleSandstoneSlab,
            LangResources.Blocks.DoubleStoneWoodenSlab,
            LangResources.Blocks.DoubleCobblestoneSlab,
            LangResources.Blocks.DoubleBricksSlab,
            LangResources.Blocks.DoubleStoneBrickSlab,
            LangResources.Blocks.DoubleNetherBrickSlab,
            LangResources.Blocks.DoubleQuartzSlab,
            LangResources.Blocks.SmoothDoubleStoneSlab,
            LangResources.Blocks.SmoothDoubleSandstoneSlab,
            "not used",
            "not used",
            "not used",
            "not used",
            "not used",
            LangResources.Blocks.TileDoubleQuartzSlab
        };

        /// <summary>
        /// Sized to match the table above and filled by UpdateLocalization.
        /// </summary>
        private readonly string[] _blockStepNames = new string[BlockStepTypes.Length];

        public DoubleStoneSlabBlock(byte id) : base(id)
        {
            // Solid and opaque, and fully blocks light (opacity 15).
            IsSolid = true;
            IsTransparent = false;
            IsTransparentTexture = IsTransparent;
            IconLocalYScale = 1f;
            LightOpacity = 15;
        }

        public override int SubBlocksCount
        {
            get { return BlockStepTypes.Length; }
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            base.RegisterTexture(atlasResources);
            // Every side rect is stretched to twice its height so it spans the full cube.
            for (var i = 0; i < SideTextures.Length; i++) SideTextures[i] = SideTextures[i].Scale(1f, 2f);
        }

        protected override string[] BlockStepNames
        {
            get { return _blockStepNames; }
        }

        public override Vector3 GetSize(byte metaData)
        {
            return Vector3.one;
        }

        public override void UpdateLocalization()
        {
            for (var i = 0; i < SubBlocksCount; ++i) BlockStepNames[i] = LangResources.Get(BlockStepTypes[i], "Blocks");
        }
    }
}
