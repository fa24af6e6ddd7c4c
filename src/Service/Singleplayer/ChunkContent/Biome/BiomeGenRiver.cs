/*
 * Defines a river biome with the same settings as the ocean here: temperature 0.5, precipitation
 * on, and its creature spawn list cleared after base construction.
 */
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class BiomeGenRiver : BiomeGenBase
	{
		public BiomeGenRiver(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation) : base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation)
		{
			Temperature = 0.5f;
			IsCanPrecipitate = true;
			SpawnableCreatureList.Clear();
		}
	}
}
