using Planet.Enums;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Wool in sixteen colours: one white texture tinted by the coloured builder; metadata is the
    /// colour.
    /// </summary>
    public class WoolBlock : ColoredBlock
    {
        /// <summary>
        /// The order sets which colour each metadata value means.
        /// </summary>
        private static readonly string[] WoolTypes =
        {
            LangResources.Blocks.Wool,
            LangResources.Blocks.WoolOrange,
            LangResources.Blocks.WoolMagenta,
            LangResources.Blocks.WoolLightBlue,
            LangResources.Blocks.WoolYellow,
            LangResources.Blocks.WoolLime,
            LangResources.Blocks.WoolPink,
            LangResources.Blocks.WoolGrey,
            LangResources.Blocks.WoolLightGrey,
            LangResources.Blocks.WoolCyan,
            LangResources.Blocks.WoolPurple,
            LangResources.Blocks.WoolBlue,
            LangResources.Blocks.WoolBrown,
            LangResources.Blocks.WoolGreen,
            LangResources.Blocks.WoolRed,
            LangResources.Blocks.WoolBlack
        };

        public WoolBlock(byte id) : base(id, BlockMaterial.Carpet)
        {
            BlockKeys = WoolTypes;
            // A full cube of cloth: unlike the carpet it is opaque.
            IsTransparent = false;
            IsTransparentTexture = false;
            LightOpacity = 15;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateColoredBlockBuilder();
            Vertices = BlockBuilder.Vertices;
        }
    }
}
