/*
 * A hills biome at temperature 0.2 with precipitation on and a small tree, grass and flower list.
 * Its Decorate adds a silverfish-block pass after the normal decorator.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer;
using System;
using System.Collections.Generic;
using Planet.Service.Singleplayer.ChunkContent.Generator;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
	using Tools;

	public class BiomeGenExtremeHills : BiomeGenBase {
		/// <summary>
		/// One Random per instance, created in the constructor without a seed. The silverfish pass
		/// and the block getters of BiomeGenExtremeHillsM all draw from it.
		/// </summary>
		protected Random Rand;

		private readonly IDecorator _silverfishGenerator = new WorldGenMinable(BlockFactory.SilverFishBlockId, 9);

		public BiomeGenExtremeHills(IBlockDataFactory blockDataFactory, IBlockSet blockSet,
			IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation)
			: base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation) {
			Rand = new Random();
			
			Temperature = 0.2f;
			
			IsCanPrecipitate = true;
			
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk> {
				new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.HighTree)),
				new DecoratorsPerChunk(3, decoratorFactory.CreateDecorator(DecoratorType.StandardTree)),
				new DecoratorsPerChunk(3, decoratorFactory.CreateDecorator(DecoratorType.Grass)),
				new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Flower))
			};
		}

		/// <summary>
		/// Runs the base decorator first, then makes seven placement attempts at chunk-local x and
		/// z in 0..15 and y in 0..63. The positions, and the Random handed to the generator, come
		/// from Rand rather than the random argument, so they do not follow the passed sequence.
		/// </summary>
		public override void Decorate(IChunkContent chunkContent, int chunkMapX, int chunkMapZ, Random random) {
			base.Decorate(chunkContent, chunkMapX, chunkMapZ, random);

			// Silverfish spawn in stone
			for (int l = 0; l < 7; l++) {
				int x = Rand.Next(16);
				int y = Rand.Next(64);
				int z = Rand.Next(16);

				_silverfishGenerator.Decorate(chunkContent.Blocks, chunkContent.HeightMap, chunkContent.Biomes, 
					Rand, x, y, z, BlockDataFactory);
			}
		}
	}
}
