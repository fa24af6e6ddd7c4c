/*
 * Sets up a taiga variant that keeps BiomeGenTaiga's wolf spawn and its grass and tree pickers.
 * Once the base constructor has run, it overrides the temperature to 0.3 and the decorations with
 * a list headed by MegaPineTree.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using System.Collections.Generic;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class BiomeGenMegaTaiga : BiomeGenTaiga
	{
		public BiomeGenMegaTaiga(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation) :
			base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation)
		{
			Temperature = 0.3f;
			// The list is replaced whole rather than appended to, so the base taiga's StandardTree
			// entry is no longer in this biome's list.
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk>
			                             {
				                             new DecoratorsPerChunk(10, decoratorFactory.CreateDecorator(DecoratorType.MegaPineTree)),
				                             new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Grass)),
				                             new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Mushroom)),
				                             new DecoratorsPerChunk(7, decoratorFactory.CreateDecorator(DecoratorType.DoublePlants))
			                             };
		}
	}
}
