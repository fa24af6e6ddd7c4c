/*
 * Behaves like CropsBlockDecorator but stops growth at age 3, which also makes GetDropBlocks test
 * for full growth with metadata & 3.
 */
using Planet.Model.Map;

namespace Planet.Model.Singleplayer.Map
{
	public class BeetrootBlockDecorator : CropsBlockDecorator
	{
		public BeetrootBlockDecorator(IMap map, Planet.Service.Environment.ISunLightService sunLightService, Planet.Service.Map.IBlocksProcessService blocksProcessService, IBlockDecoratorSet blockSet) : base(map, sunLightService, blocksProcessService, blockSet)
		{
		}

		protected override int MaxAge
		{
			get
			{
				return 3;
			}
		}
	}
}
