/*
 * Extends BiomeGenSnow. Its constructor only replaces the decoration list, with two tree entries:
 * StandardTree with 5 and HighTree with 2. All other settings come from BiomeGenSnow.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Generator;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
	public class BiomeGenIcePlains : BiomeGenSnow {
		public BiomeGenIcePlains(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory,
			byte id, float baseHeight, float heightVariation) : base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation) {
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk> {
				new DecoratorsPerChunk(5, decoratorFactory.CreateDecorator(DecoratorType.StandardTree)), 
				new DecoratorsPerChunk(2, decoratorFactory.CreateDecorator(DecoratorType.HighTree)) 
			};
		}
	}
}
