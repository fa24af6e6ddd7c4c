/*
 * Stained clay block with sixteen color variants and the stone material, drawn by the factory's
 * colored block builder. The constructor hands the localization keys to ColoredBlock through
 * BlockKeys. InitBuilder creates the builder and then copies its vertices.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    public class StainedClayBlock : ColoredBlock
    {
        /// <summary>
        /// Sixteen color keys, in the same color order as the stained glass and pane lists.
        /// </summary>
        private static readonly string[] ClayTypes = new[]
                {
                    LangResources.Blocks.StainedClayWhite,
                    LangResources.Blocks.StainedClayOrange,
                    LangResources.Blocks.StainedClayMagenta,
                    LangResources.Blocks.StainedClayLightBlue,
                    LangResources.Blocks.StainedClayYellow,
                    LangResources.Blocks.StainedClayLime,
                    LangResources.Blocks.StainedClayPink,
                    LangResources.Blocks.StainedClayGrey,
                    LangResources.Blocks.StainedClayLightGrey,
                    LangResources.Blocks.StainedClayCyan,
                    LangResources.Blocks.StainedClayPurple,
                    LangResources.Blocks.StainedClayBlue,
                    LangResources.Blocks.StainedClayBrown,
                    LangResources.Blocks.StainedClayGreen,
                    LangResources.Blocks.StainedClayRed,
                    LangResources.Blocks.StainedClayBlack,
                };

        public StainedClayBlock(byte id)
            : base(id, BlockMaterial.Stone)
        {
            // Assigns the shared static array itself, not a copy.
            BlockKeys = ClayTypes;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            // Vertices are read from the builder just created, so they match the builder in use.
            BlockBuilder = blockBuilderFactory.CreateColoredBlockBuilder();
            Vertices = BlockBuilder.Vertices;
        }
    }
}
