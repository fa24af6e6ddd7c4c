/*
 * Extends BiomeGenJungle and keeps its temperature, spawn entries, grass picker and tree data.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Generator;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
	public class BiomeGenJungleEdge : BiomeGenJungle {
		public BiomeGenJungleEdge(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, 
			byte id, float baseHeight, float heightVariation) : base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight,
			heightVariation) {
			// Replaces the parent list: ShrubTree with 20 becomes MegaJungle with 5, while the
			// grass and flower entries stay the same.
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk> {
				new DecoratorsPerChunk(5, decoratorFactory.CreateDecorator(DecoratorType.MegaJungle)), 
				new DecoratorsPerChunk(25, decoratorFactory.CreateDecorator(DecoratorType.Grass)), 
				new DecoratorsPerChunk(4, decoratorFactory.CreateDecorator(DecoratorType.Flower)) 
			};
		}
	}
}
