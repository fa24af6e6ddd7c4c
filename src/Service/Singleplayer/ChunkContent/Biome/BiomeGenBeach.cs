/*
 * A sand beach: after the base constructor it sets temperature 0.8, turns precipitation on,
 * empties the creature spawn list and uses BlockFactory.SandId for both the top and filler layers.
 */
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
	public class BiomeGenBeach : BiomeGenBase {
		public BiomeGenBeach(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation)
			: base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation) {
			Temperature = 0.8f;

			IsCanPrecipitate = true;

			SpawnableCreatureList.Clear();

			TopBlock = new ItemKey(BlockFactory.SandId);

			FillerBlock = new ItemKey(BlockFactory.SandId);
		}
	}
}
