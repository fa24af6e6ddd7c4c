/*
 * Full-cube, opaque form of the red sandstone slab. It reuses the slab's textures with side rects
 * stretched to double height, and reports a full-size block. Its own name table holds a plain and
 * a smooth variant, localized into a per-instance array that BlockStepNames exposes.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Tools;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class DoubleRedSandstoneSlabBlock : RedSandstoneSlabBlock
    {
        /// <summary>
        /// Only indexes 0 and 8 carry names. The filler entries place the smooth variant at index
        /// 8, and SubBlocksCount reports all nine entries.
        /// </summary>
        public static string[] BlockStepTypes =
        {
            LangResources.Blocks.DoubleRedSandstoneSlab,
            "not used",
            "not used",
            "not used",
            "not used",
            "not used",
            "not used",
            "not used",
            LangResources.Blocks.SmoothDoubleRedSandstoneSlab
        };

        private readonly string[] _blockStepNames = new string[BlockStepTypes.Length];

        public DoubleRedSandstoneSlabBlock(byte id) : base(id)
        {
            // The double slab is solid and opaque, and fully blocks light (opacity 15).
            IsSolid = true;
            IsTransparent = false;
            IsTransparentTexture = IsTransparent;
            IconLocalYScale = 1f;
            LightOpacity = 15;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            base.RegisterTexture(atlasResources);
            // Only side rects 0 and 8 correspond to the named variants. Each is stretched to twice
            // its height so it covers a full block.
            SideTexture[0] = SideTexture[0].Scale(1f, 2f);
            SideTexture[8] = SideTexture[8].Scale(1f, 2f);
        }

        public override Vector3 GetSize(byte metaData)
        {
            //double slab look
            return Vector3.one;
        }


        public override int SubBlocksCount
        {
            get { return BlockStepTypes.Length; }
        }

        protected override string[] BlockStepNames
        {
            get { return _blockStepNames; }
        }

        public override void UpdateLocalization()
        {
            for (var i = 0; i < SubBlocksCount; ++i)
            {
                // Fills the per-instance name array from BlockStepTypes, including the filler
                // entries.
                BlockStepNames[i] = LangResources.Get(BlockStepTypes[i], "Blocks");
            }
        }
    }
}
