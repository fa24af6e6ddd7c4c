/*
 * Extends BiomeGenBirchForest, keeping its 0.6 temperature and its fixed tree choice, but replaces
 * the whole decoration list once more.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Generator;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
	public class BiomeGenBirchForestM : BiomeGenBirchForest {
		public BiomeGenBirchForestM(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation) 
			: base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation) {
			// The same entries as the parent list, except that Birch with 15 becomes MegaBirch
			// with 6. Assigning a new list discards the parent's list rather than merging with it.
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk> {
				new DecoratorsPerChunk(0, decoratorFactory.CreateDecorator(DecoratorType.HugeMushroom)),
				new DecoratorsPerChunk(6, decoratorFactory.CreateDecorator(DecoratorType.MegaBirch)),
				new DecoratorsPerChunk(38, decoratorFactory.CreateDecorator(DecoratorType.Grass)),
				new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Flower)),
				new DecoratorsPerChunk(5, decoratorFactory.CreateDecorator(DecoratorType.DoublePlants))
			};
		}
	}
}
