/*
 * Full-cube, opaque form of the wooden slab. It reuses the base slab textures with every side rect
 * stretched to double height, and reports a full-size block. Its six-entry name table, one entry
 * per wood type, hides the base table and is localized into a per-instance array.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Tools;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class DoubleWoodSlabBlock : WoodSlabBlock
    {
        /// <summary>
        /// The new modifier hides WoodSlabBlock.BlockStepTypes. SubBlocksCount and
        /// UpdateLocalization here read this table.
        /// </summary>
        public new static string[] BlockStepTypes =
        {
            LangResources.Blocks.DoubleOakWoodSlab,
            LangResources.Blocks.DoubleSpruceWoodSlab,
            LangResources.Blocks.DoubleBirchWoodSlab,
            LangResources.Blocks.DoubleJungleWoodSlab,
            LangResources.Blocks.DoubleAcaciaWoodSlab,
            LangResources.Blocks.DoubleDarkOakWoodSlab
        };

        /// <summary>
        /// Sized to match the table above and filled by UpdateLocalization.
        /// </summary>
        private readonly string[] _blockStepNames = new string[BlockStepTypes.Length];

        public DoubleWoodSlabBlock(byte id) : base(id)
        {
            IsSolid = true;
            IsTransparent = false;
            IsTransparentTexture = IsTransparent;
            IconLocalYScale = 1f;
            LightOpacity = 15;
        }


        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            base.RegisterTexture(atlasResources);
            // Every side rect is stretched to twice its height so it spans the full cube.
            for (var i = 0; i < SideTextures.Length; i++) SideTextures[i] = SideTextures[i].Scale(1f, 2f);
        }

        public override int SubBlocksCount
        {
            get { return BlockStepTypes.Length; }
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
