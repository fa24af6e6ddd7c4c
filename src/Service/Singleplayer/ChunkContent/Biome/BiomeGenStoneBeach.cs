/*
 * Configures a stone beach biome: temperature 0.2 with precipitation, no spawnable creatures, and
 * stone for both the top and filler blocks.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class BiomeGenStoneBeach : BiomeGenBase
	{
		public BiomeGenStoneBeach(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation) : base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation)
		{
			Temperature = 0.2f;
			IsCanPrecipitate = true;
			SpawnableCreatureList.Clear();
			TopBlock = new ItemKey(BlockFactory.StoneId, 0);
			FillerBlock = new ItemKey(BlockFactory.StoneId, 0);
		}
	}
}
