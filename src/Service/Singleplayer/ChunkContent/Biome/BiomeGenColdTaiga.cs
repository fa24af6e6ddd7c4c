/*
 * Extends BiomeGenTaiga. After the parent constructor it sets temperature -0.5, uses
 * DirtWithGrassId with metadata 1 as the top block, and replaces the decoration list with snow,
 * standard tree, grass, mushroom and double-plant entries.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer;
using Planet.Service.Singleplayer.ChunkContent.Generator;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
	public class BiomeGenColdTaiga : BiomeGenTaiga {
		public BiomeGenColdTaiga(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation) 
			: base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation) {
			// This is below 0.15, so GenerateBiomeTerrain gives an id-0 top below level 63 the id
			// 79 instead of 8.
			Temperature = -0.5f;

			TopBlock = new ItemKey(BlockFactory.DirtWithGrassId, 1);
			
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk> {
				new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Snow)), 
				new DecoratorsPerChunk(10, decoratorFactory.CreateDecorator(DecoratorType.StandardTree)), 
				new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Grass)), 
				new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Mushroom)), 
				new DecoratorsPerChunk(7, decoratorFactory.CreateDecorator(DecoratorType.DoublePlants))};
		}
	}
}
