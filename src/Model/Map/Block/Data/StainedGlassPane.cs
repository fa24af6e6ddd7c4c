/*
 * Stained glass pane with sixteen color variants and the glass material, marked transparent, drawn
 * by the factory's colored cross-pane builder. Its localization keys go to ColoredCrossPaneBlock
 * through BlockKeys, in the same color order as the stained glass block.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    public class StainedGlassPane : ColoredCrossPaneBlock
    {
        /// <summary>
        /// Sixteen color keys, in the same color order as the stained glass and clay lists.
        /// </summary>
        private static readonly string[] StainedGlassTypes = new[]
                {
                    LangResources.Blocks.StainedPaneGlassWhite,
                    LangResources.Blocks.StainedPaneGlassOrange,
                    LangResources.Blocks.StainedPaneGlassMagenta,
                    LangResources.Blocks.StainedPaneGlassLightBlue,
                    LangResources.Blocks.StainedPaneGlassYellow,
                    LangResources.Blocks.StainedPaneGlassLime,
                    LangResources.Blocks.StainedPaneGlassPink,
                    LangResources.Blocks.StainedPaneGlassGray,
                    LangResources.Blocks.StainedPaneGlassLightGray,
                    LangResources.Blocks.StainedPaneGlassCyan,
                    LangResources.Blocks.StainedPaneGlassPurple,
                    LangResources.Blocks.StainedPaneGlassBlue,
                    LangResources.Blocks.StainedPaneGlassBrown,
                    LangResources.Blocks.StainedPaneGlassGreen,
                    LangResources.Blocks.StainedPaneGlassRed,
                    LangResources.Blocks.StainedPaneGlassBlack,
                };

        public StainedGlassPane(byte id)
            : base(id, BlockMaterial.Glass)
        {
            BlockKeys = StainedGlassTypes;
            // Unlike the stained glass block, the pane does not set IsCube here.
            IsTransparent = true;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateColoredCrossPaneBuilder();
            // Vertices are read from the builder just created, so they match the builder in use.
            Vertices = BlockBuilder.Vertices;
        }
    }
}
