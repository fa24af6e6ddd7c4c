/*
 * Fills one chunk's block array with generated features, all drawn from the caller's Random, so
 * the same seed and call order give the same chunk. The public Decorate packs the chunk's block,
 * height and biome arrays into a DecoratorData. The private Decorate then runs, in a fixed order,
 * ores, water and lava lakes, the externally set Decorations list, WorldGenLiquids placements,
 * sugar cane and pumpkins. Adding, removing or reordering any Random draw changes every later
 * result for a given seed.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using UnityEngine;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class BiomeDecorator
	{
		#region ojects

		/// <summary>
		/// A struct copied into each call, but its arrays and Random are references, so every
		/// decorator writes into the same chunk data and advances the same random sequence.
		/// </summary>
		protected struct DecoratorData {

			public BlockData[] Blocks;
			public short[][] Heights;
			public byte[][] Biomes;

			public int ChunkX;
			public int ChunkZ;

			public System.Random Random;
		}

		#endregion

		#region private fields

		private readonly IDecorator _coalGen;
		private readonly IDecorator _diamondGen;
		private readonly IDecorator _dirtGen;
		private readonly IDecorator _goldGen;
		private readonly IDecorator _gravelGen;
		private readonly IDecorator _ironGen;
		private readonly IBiomeGenBase _biome;
		private readonly WorldGenLakes _lavaLakesGenerator = new WorldGenLakes(11);
		private readonly IDecorator _redStoneGen;
		private readonly IDecorator _pumpkinDecorator;
		private readonly IDecorator _sugarCaneGenerator;
		private readonly WorldGenLakes _waterLakesGenerator = new WorldGenLakes(9);
		private readonly IDecorator _waterLiquidGenerator;

		#endregion

		#region constructors

		public BiomeDecorator(IBiomeGenBase biomeGenBase, IDecoratorFactory decoratorFactory)
		{
			_dirtGen = new WorldGenMinable(3, 32);
			_gravelGen = new WorldGenMinable(13, 32);
			_redStoneGen = new WorldGenMinable(179, 8);
			_coalGen = new WorldGenMinable(16, 16);
			_ironGen = new WorldGenMinable(15, 8);
			_goldGen = new WorldGenMinable(14, 8);
			_diamondGen = new WorldGenMinable(56, 7);
			_waterLiquidGenerator = new WorldGenLiquids(8);
			_pumpkinDecorator = new WorldGenPumpkin();
			_sugarCaneGenerator = decoratorFactory.CreateDecorator(DecoratorType.SugarCane);
			_biome = biomeGenBase;
		}

		#endregion

		#region public properties

		public List<DecoratorsPerChunk> Decorations { get; set; }

		#endregion

		#region public methods

		public void Decorate(IChunkContent chunkContent, int chunkX, int chunkZ, System.Random random, IBlockDataFactory blockDataFactory) {
			DecoratorData decoratorData = new DecoratorData() {
				Biomes = chunkContent.Biomes,
				Blocks = chunkContent.Blocks,
				Heights = chunkContent.HeightMap,
				ChunkX = chunkX,
				ChunkZ = chunkZ,
				Random = random
			};

			Decorate(blockDataFactory, decoratorData);
		}

		protected void GenerateOres(IBlockDataFactory blockDataFactory, DecoratorData decoratorData) {
			GenStandardOre1(20, _dirtGen, 0, 256, blockDataFactory, decoratorData);
			GenStandardOre1(10, _gravelGen, 0, 256, blockDataFactory, decoratorData);
			GenStandardOre1(20, _coalGen, 0, 128, blockDataFactory, decoratorData);
			GenStandardOre1(20, _ironGen, 0, 64, blockDataFactory, decoratorData);
			GenStandardOre1(2, _goldGen, 0, 32, blockDataFactory, decoratorData);
			GenStandardOre1(8, _redStoneGen, 0, 16, blockDataFactory, decoratorData);
			GenStandardOre1(1, _diamondGen, 0, 16, blockDataFactory, decoratorData);
		}

		/// <summary>
		/// Each attempt picks a local column from 0 to 15 and a Y from minHeight up to, but not
		/// including, the lower of maxHeight and that column's height; for coal in a column 70
		/// high, Y lies in 0 to 69. Random.Next throws if that bound is below minHeight, and X and
		/// Z are passed offset by ChunkX and ChunkZ.
		/// </summary>
		protected void GenStandardOre1(int count, IDecorator worldGenerator, int minHeight, int maxHeight, IBlockDataFactory blockDataFactory, DecoratorData decoratorData)
		{
			for (int i = 0; i < count; i++)
			{
				int randomX = decoratorData.Random.Next(16);
				int randomZ = decoratorData.Random.Next(16);
				int randomY = decoratorData.Random.Next(minHeight, Mathf.Min(maxHeight, decoratorData.Heights[randomX][randomZ]));
				worldGenerator.Decorate(decoratorData.Blocks, decoratorData.Heights, decoratorData.Biomes, decoratorData.Random, decoratorData.ChunkX + randomX, randomY,
					decoratorData.ChunkZ + randomZ, blockDataFactory);
			}
		}

		private void Decorate(IBlockDataFactory blockDataFactory, DecoratorData decoratorData) {
			GenerateOres(blockDataFactory, decoratorData);
			
			var chunkRandom = decoratorData.Random;
			// Water lakes are skipped in biome id 2 and otherwise placed with a 1 in 4 chance, at
			// a Y from 1 to MaxBlockY - 2, with local origin 0, 0.
			if (_biome.BiomeId != 2 && chunkRandom.Next(4) == 0) {
				int liquidY = chunkRandom.Next(Model.Map.Map.MaxBlockY - 2) + 1;
				_waterLakesGenerator.Decorate(decoratorData.Blocks, decoratorData.Heights, decoratorData.Biomes, chunkRandom, 0, liquidY, 0, blockDataFactory);
			}

			if (chunkRandom.Next(8) == 0) {
				int lavaY = chunkRandom.Next(Model.Map.Map.MaxBlockY - 2) + 1;
				// The Y draw happens on every 1 in 8 roll even when no lava lake follows, so a
				// lava lake needs that roll, a Y below 63 and a further 1 in 10.
				if (lavaY < 63 && chunkRandom.Next(10) == 0) {
					_lavaLakesGenerator.Decorate(decoratorData.Blocks, decoratorData.Heights, decoratorData.Biomes, chunkRandom, 0, lavaY, 0, blockDataFactory);
				}
			}

			if (Decorations != null) {
				for (int i = 0; i < Decorations.Count; i++) {
					var decoratorsPerChunk = Decorations[i];
					// The count varies about 10 percent around Count: for Count 5, min is 4 and
					// max is 6 + 1 = 7, so Next yields 4 to 6.
					int minCount = (int)(decoratorsPerChunk.Count * 0.9f);
					int maxCount = (decoratorsPerChunk.Count * 1.1f).CeilToInt() + 1;
					int decoratorsCount = chunkRandom.Next(minCount, maxCount);
					// Snow decorators run once over the whole chunk from 0, 0, 0, yet the count is
					// still drawn, so the random sequence stays the same.
					if (decoratorsPerChunk.Decorator.Type == DecoratorType.Snow) {
						decoratorsPerChunk.Decorator.Decorate(decoratorData.Blocks, decoratorData.Heights, decoratorData.Biomes, chunkRandom, 0, 0, 0, blockDataFactory);
					} else {
						for (int j = 0; j < decoratorsCount; j++) {
							int randomX = chunkRandom.Next(16);
							int randomZ = chunkRandom.Next(16);

							// Columns of another biome are skipped but still use up an attempt.
							if (decoratorData.Biomes[randomX][randomZ] == _biome.BiomeId) {
								decoratorsPerChunk.Decorator.Decorate(decoratorData.Blocks, decoratorData.Heights, decoratorData.Biomes, chunkRandom, randomX, decoratorData.Heights[randomX][randomZ], randomZ, blockDataFactory);
							}
						}
					}
				}
			}

			for (int i = 0; i < 50; i++) {
				// X and Z stay within 1 to 14, leaving a one-block margin from the chunk edge.
				int randomX = chunkRandom.Next(14) + 1;
				int randomZ = chunkRandom.Next(14) + 1;
				int randomY = chunkRandom.Next(Model.Map.Map.MaxBlockY - 8) + 8;
				int liqY = -1;
				try
				{
					// Drawing below randomY, which is at least 8, weights placement toward lower
					// Y; a failure logs the coordinates and rethrows.
					liqY = chunkRandom.Next(randomY);
					_waterLiquidGenerator.Decorate(decoratorData.Blocks, decoratorData.Heights, decoratorData.Biomes, chunkRandom, randomX, liqY, randomZ, blockDataFactory);
				}
				catch (Exception e)
				{
					Planet.Tools.SLogger.LogException(e);
					Planet.Tools.SLogger.LogForcibly($"x:{randomX}; y:{liqY}; z:{randomZ}");
					throw;
				}
			}

			for (int i = 0; i < 20; i++) {
				int randomX = chunkRandom.Next(14) + 1;
				int randomZ = chunkRandom.Next(14) + 1;
				// Each nested Next draws below the previous result, so these 20 placements lean
				// even more strongly toward low Y.
				int randomY = chunkRandom.Next(chunkRandom.Next(chunkRandom.Next(Model.Map.Map.MaxBlockY - 16) + 8) + 8);
				_waterLiquidGenerator.Decorate(decoratorData.Blocks, decoratorData.Heights, decoratorData.Biomes, chunkRandom, randomX, randomY, randomZ, blockDataFactory);
			}

			for (int i = 0; i < 10; i++) {
				int randomX = chunkRandom.Next(14) + 1;
				int randomZ = chunkRandom.Next(14) + 1;
				// Placed one below the column's height value.
				_sugarCaneGenerator.Decorate(decoratorData.Blocks, decoratorData.Heights, decoratorData.Biomes, chunkRandom, randomX, decoratorData.Heights[randomX][randomZ] - 1, randomZ, blockDataFactory);
			}

			// A 1 in 32 chance per chunk, starting at column 0, 0.
			if (chunkRandom.Next(32) == 0) {
				_pumpkinDecorator.Decorate(decoratorData.Blocks, decoratorData.Heights, decoratorData.Biomes, chunkRandom, 0, decoratorData.Heights[0][0], 0, blockDataFactory);
			}
		}

		#endregion
	}
}
