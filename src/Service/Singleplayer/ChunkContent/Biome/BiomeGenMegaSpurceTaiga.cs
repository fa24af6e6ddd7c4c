/*
 * Configures a taiga variant whose constructor runs after the BiomeGenTaiga one and overwrites
 * what that constructor set. Temperature becomes 0.3, and the decoration list is swapped for one
 * led by MegaSpurceTree. The wolf spawn entry and the grass and tree pickers stay inherited from
 * BiomeGenTaiga.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using System.Collections.Generic;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class BiomeGenMegaSpurceTaiga : BiomeGenTaiga
	{
		public BiomeGenMegaSpurceTaiga(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation)
			: base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation)
		{
			Temperature = 0.3f;
			// Assigning a new list drops the StandardTree entry that the taiga constructor added.
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk>
			                             {
				                             new DecoratorsPerChunk(10, decoratorFactory.CreateDecorator(DecoratorType.MegaSpurceTree)),
				                             new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Grass)),
				                             new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Mushroom)),
				                             new DecoratorsPerChunk(7, decoratorFactory.CreateDecorator(DecoratorType.DoublePlants))
			                             };
		}
	}
}
