/*
 * Stained glass block with sixteen color variants and the glass material. It is transparent and
 * marked as not a cube, and its keys go to ColoredBlock through BlockKeys. It is drawn by the
 * factory's stained glass builder rather than the colored block builder that clay uses.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    public class StainedGlassBlock : ColoredBlock
    {
        /// <summary>
        /// Sixteen color keys, in the same color order as the clay and pane lists.
        /// </summary>
        private static readonly string[] StainedGlassTypes = new[]
                {
                    LangResources.Blocks.StainedGlassWhite,
                    LangResources.Blocks.StainedGlassOrange,
                    LangResources.Blocks.StainedGlassMagenta,
                    LangResources.Blocks.StainedGlassLightBlue,
                    LangResources.Blocks.StainedGlassYellow,
                    LangResources.Blocks.StainedGlassLime,
                    LangResources.Blocks.StainedGlassPink,
                    LangResources.Blocks.StainedGlassGray,
                    LangResources.Blocks.StainedGlassLightGray,
                    LangResources.Blocks.StainedGlassCyan,
                    LangResources.Blocks.StainedGlassPurple,
                    LangResources.Blocks.StainedGlassBlue,
                    LangResources.Blocks.StainedGlassBrown,
                    LangResources.Blocks.StainedGlassGreen,
                    LangResources.Blocks.StainedGlassRed,
                    LangResources.Blocks.StainedGlassBlack,
                };

        public StainedGlassBlock(byte id)
            : base(id, BlockMaterial.Glass)
        {
            BlockKeys = StainedGlassTypes;
            IsTransparent = true;
            // SnowPlateBlock.CanBePlaced rejects any block below that is not a cube, so a snow
            // plate cannot sit on this glass.
            IsCube = false;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateStainedGlassBlockBuilder();
            // Vertices are read from the builder just created, so they match the builder in use.
            Vertices = BlockBuilder.Vertices;
        }
    }
}
