/*
 * Tints the pane shape that CrossPaneBuilder builds; only the colour changes, and it comes from
 * Build's rgb argument.
 */
using Planet.Model.Atlas;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// Stained panes: the pane shape, tinted by the rgb argument of Build.
    /// </summary>
    public class ColoredCrossPaneBuilder : CrossPaneBuilder, IColoredCrossPaneBuilder
    {
        public ColoredCrossPaneBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
            ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        /// <summary>
        /// Replaces the plain pane's white, so every face of both slabs gets this one colour.
        /// </summary>
        protected override Color GetColor(int rgb)
        {
            return BlockColors.ExtractColor(rgb);
        }
    }
}
