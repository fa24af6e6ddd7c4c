/*
 * Configures a warm, dry savanna biome: temperature 1.2, no precipitation, and decorations in
 * which grass far outnumbers trees. BiomeGenSavannaMutated inherits these settings and changes
 * only the temperature and the per-column surface blocks.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Generator;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class BiomeGenSavanna : BiomeGenBase
	{
		public BiomeGenSavanna(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation) : base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation)
		{
			Temperature = 1.2f;
			IsCanPrecipitate = false;
			// A new list is assigned, so entries set earlier on BiomeDecorator are not kept.
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk>
			                             {
				                             new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.SavannaTree)),
				                             new DecoratorsPerChunk(4, decoratorFactory.CreateDecorator(DecoratorType.Flower)),
				                             new DecoratorsPerChunk(20, decoratorFactory.CreateDecorator(DecoratorType.Grass)),
				                             new DecoratorsPerChunk(7, decoratorFactory.CreateDecorator(DecoratorType.DoublePlants))
			                             };
		}
	}
}
