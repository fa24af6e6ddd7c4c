/*
 * Configures a cold snow biome: temperature 0, snow block tops over dirt with metadata 1, and a
 * creature list cleared and refilled with a single rabbit entry.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class BiomeGenSnow : BiomeGenBase
	{
		public BiomeGenSnow(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation) : base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation)
		{
			Temperature = 0f;
			IsCanPrecipitate = true;
			TopBlock = new ItemKey(BlockFactory.SnowBlockId, 0);
			FillerBlock = new ItemKey(BlockFactory.DirtId, 1);
			SpawnableCreatureList.Clear();
			// Weight 25, with groups of 2 to 3.
			SpawnableCreatureList.Add(new SpawnListEntry(EntityType.Rabbit, 25, 2, 3));
		}
	}
}
