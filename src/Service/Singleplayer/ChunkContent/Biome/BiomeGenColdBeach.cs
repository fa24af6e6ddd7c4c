/*
 * A beach at temperature 0.5: precipitation is on, the creature spawn list is emptied, and id 79
 * forms both the top and filler layers of each column.
 */
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
	public class BiomeGenColdBeach : BiomeGenBase {
		public BiomeGenColdBeach(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation)
			: base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation) {
			Temperature = 0.5f;

			IsCanPrecipitate = true;

			SpawnableCreatureList.Clear();

			TopBlock = new ItemKey(79);

			FillerBlock = new ItemKey(79);
		}
	}
}
