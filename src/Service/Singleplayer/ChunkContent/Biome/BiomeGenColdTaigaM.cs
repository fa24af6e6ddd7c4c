/*
 * Extends BiomeGenColdTaiga, keeping its temperature and top block, and only swaps the decoration
 * list.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Generator;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
	public class BiomeGenColdTaigaM : BiomeGenColdTaiga {
		public BiomeGenColdTaigaM(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation) 
			: base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation) {
			// Matches ColdTaiga's list entry for entry, except that StandardTree becomes
			// MegaPineTree with the same 10. The new list replaces the parent's list outright.
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk> {
				new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Snow)), 
				new DecoratorsPerChunk(10, decoratorFactory.CreateDecorator(DecoratorType.MegaPineTree)), 
				new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Grass)), 
				new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Mushroom)), 
				new DecoratorsPerChunk(7, decoratorFactory.CreateDecorator(DecoratorType.DoublePlants))};
		}
	}
}
