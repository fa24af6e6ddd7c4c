/*
 * A dry sand biome: temperature 1, precipitation explicitly off, sand for both the top and filler
 * layers, and cactus, dead bush and sugar cane decoration entries. Unlike the beaches, it keeps
 * the base creature spawn list.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer;
using System.Collections.Generic;
using Planet.Service.Singleplayer.ChunkContent.Generator;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
	public class BiomeGenDesert : BiomeGenBase {
		public BiomeGenDesert(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory,
			byte id, float baseHeight, float heightVariation)
			: base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation) {
			// This is at or above 0.15, so GenerateBiomeTerrain gives an id-0 top below level 63
			// the id 8.
			Temperature = 1f;
			
			TopBlock = new ItemKey(BlockFactory.SandId);

			FillerBlock = new ItemKey(BlockFactory.SandId);

			IsCanPrecipitate = false;

			BiomeDecorator.Decorations = new List<DecoratorsPerChunk> {
				new DecoratorsPerChunk(10, decoratorFactory.CreateDecorator(DecoratorType.Cactus)), 
				new DecoratorsPerChunk(2, decoratorFactory.CreateDecorator(DecoratorType.DeadBush)), 
				new DecoratorsPerChunk(50, decoratorFactory.CreateDecorator(DecoratorType.SugarCane))
			};
		}
	}
}
