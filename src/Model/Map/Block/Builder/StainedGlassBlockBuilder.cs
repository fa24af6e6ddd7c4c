/*
 * Builds stained glass through the coloured block builder unchanged; the only difference is that
 * SimpleLight reports true.
 */
using Planet.Model.Atlas;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;

namespace Planet.Model.Map.Block.Builder
{
    public class StainedGlassBlockBuilder : ColoredBlockBuilder, IStainedGlassBlockBuilder
    {
        public StainedGlassBlockBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService,
            IMeshDataFactory meshDataFactory, IOptions options) : base(atlasResources, lightCalcService, sunLightService,
            meshDataFactory, options)
        {
        }

        /// <summary>
        /// Fixed true for every block and metadata value.
        /// </summary>
        public override bool SimpleLight
        {
            get { return true; }
        }
    }
}
