/*
 * Extends BiomeGenForest, keeping its 0.7 temperature, precipitation, tree and double-grass
 * choices and the id-based wolf entry; only the decoration list is replaced.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer;
using System.Collections.Generic;
using Planet.Service.Singleplayer.ChunkContent.Generator;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
	using Tools;
	using Planet.Tools.Map;

	public class BiomeGenFlowerForest : BiomeGenForest {
		public BiomeGenFlowerForest(IBlockDataFactory blockDataFactory, IBlockSet blockSet,
			IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation)
			: base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation) {
			// Flower gets 80 against Forest's 1, and grass drops from 38 to 8. The HugeMushroom
			// entry is left out entirely rather than kept at 0.
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk> {
				new DecoratorsPerChunk(2, decoratorFactory.CreateDecorator(DecoratorType.HighTree)), 
				new DecoratorsPerChunk(10, decoratorFactory.CreateDecorator(DecoratorType.StandardTree)),
				new DecoratorsPerChunk(8, decoratorFactory.CreateDecorator(DecoratorType.Grass)),
				new DecoratorsPerChunk(80, decoratorFactory.CreateDecorator(DecoratorType.Flower)),
				new DecoratorsPerChunk(5, decoratorFactory.CreateDecorator(DecoratorType.DoublePlants))
			};
		}
	}
}
