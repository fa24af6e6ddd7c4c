/*
 * Generates a mesa biome's terrain one column at a time, laying banded clay from a 64-entry table
 * built from the map seed. GenTerrainBlocks walks the column from y 255 down to 0 and places
 * bedrock near the bottom. It tracks how deep it is into each stone run to choose a surface block
 * and then band or clay blocks beneath it. The band table and noise A are rebuilt lazily when the
 * held seed changes, while noise B and C come from the SeedChanged handler or from a null check on
 * the terrain pass. The two flags turn on a raised stone plateau and dirt or grass caps with extra
 * savanna trees.
 */
using System;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer;
using Planet.Model.Singleplayer.Map;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using Planet.Tools.Map;
using Planet.Tools.Noise;
using UnityEngine;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class BiomeGenMesa : BiomeGenBase
	{
		/// <summary>
		/// Turns on the step in GenTerrainBlocks that fills air with stone below a noise-derived
		/// height.
		/// </summary>
		private readonly bool _flagA;
		/// <summary>
		/// Adds SavannaTree decorations and, in GenTerrainBlocks, dirt or grass tops above level 86
		/// + 2 * j1.
		/// </summary>
		private readonly bool _flagB;
		private readonly IMapSeedHolder _mapSeedHolder;

		/// <summary>
		/// Built lazily from the seed on first terrain pass; stays null until then. Built again on
		/// the first pass after the seed differs from _blocksSeed, the seed it was built from.
		/// </summary>
		private BlockData[] _blocks;
		private int _blocksSeed;
		/// <summary>
		/// Created in GenerateBlocks from the same Random as the band table, and sampled by
		/// GenerateBlockData to shift band rows.
		/// </summary>
		private NoiseGeneratorPerlin _generatorA;
		/// <summary>
		/// B and C feed only the _flagA height calculation, and they are always created together, B
		/// first.
		/// </summary>
		private NoiseGeneratorPerlin _generatorB;
		private NoiseGeneratorPerlin _generatorC;

		public BiomeGenMesa(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, IMapSeedHolder mapSeedHolder, byte id, float baseHeight, float heightVariation, bool flagA = false, bool flagB = false) :
			base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation)
		{
			_mapSeedHolder = mapSeedHolder;
			_flagA = flagA;
			_flagB = flagB;
			// Rebuilds noise B and C when the seed changes; the band table and noise A are rebuilt
			// on the next terrain pass.
			_mapSeedHolder.SeedChanged += MapSeedHolderOnSeedChanged;
			TopBlock = new ItemKey(BlockFactory.SandId, 1);
			FillerBlock = new ItemKey(BlockFactory.StainedClayId, 0);
			Temperature = 2f;
			IsCanPrecipitate = false;
			BiomeDecorator.Decorations = new System.Collections.Generic.List<DecoratorsPerChunk>
			{
				new DecoratorsPerChunk(3, decoratorFactory.CreateDecorator(DecoratorType.SugarCane)),
				new DecoratorsPerChunk(20, decoratorFactory.CreateDecorator(DecoratorType.DeadBush)),
				new DecoratorsPerChunk(5, decoratorFactory.CreateDecorator(DecoratorType.Cactus))
			};

			if (flagB)
			{
				BiomeDecorator.Decorations.Add(new DecoratorsPerChunk(5, decoratorFactory.CreateDecorator(DecoratorType.SavannaTree)));
			}
		}

		/// <summary>
		/// Returns the same TreeData on every call; rand and position are not read.
		/// </summary>
		public override TreeData PickRandomTree(System.Random rand, Vector3i position)
		{
			return new TreeData(17, 3, 18, 3);
		}

		/// <summary>
		/// Draws B and then C from one fresh Random, in the same order as the null check in
		/// GenTerrainBlocks, so both paths seed them alike.
		/// </summary>
		private void MapSeedHolderOnSeedChanged(int seed)
		{
			System.Random generatorsRandom = new System.Random(seed);
			_generatorB = new NoiseGeneratorPerlin(generatorsRandom, 4);
			_generatorC = new NoiseGeneratorPerlin(generatorsRandom, 1);
		}

		public override void GenTerrainBlocks(System.Random random, IChunkContent chunkContent, int x, int z, float noiseValue)
		{
			// The band table and noise A are built on the first call, using the seed held at that
			// time, and again once the seed held differs from that one.
			if (_blocks == null || _blocksSeed != _mapSeedHolder.Seed)
			{
				GenerateBlocks(_mapSeedHolder.Seed);
			}

			if (_generatorB == null || _generatorC == null)
			{
				System.Random generatorsRandom = new System.Random(_mapSeedHolder.Seed);
				_generatorB = new NoiseGeneratorPerlin(generatorsRandom, 4);
				_generatorC = new NoiseGeneratorPerlin(generatorsRandom, 1);
			}

			// f is the height below which air becomes stone. It stays 0 when _flagA is off or f1
			// is not positive, and then the loop fills nothing, because l1 never drops below 0.
			float f = 0f;

			if (_flagA)
			{
				// Noise B is sampled at the column's own position.
				int i = x;
				int j = z;
				float f1 = Mathf.Min(Mathf.Abs(noiseValue), _generatorB.func_151601_a(i * 0.25f, j * 0.25f));

				if (f1 > 0f)
				{
					float f2 = 0.001953125f;
					float f3 = Mathf.Abs(_generatorC.func_151601_a(i * f2, j * f2));
					// Worked case: f1 = 4 gives f = 40. With f3 = 0.1, f4 = ceil(5) + 14 = 19, so
					// f is capped to 19 and then raised by 64 to 83, and air below y 83 turns to
					// stone.
					f = f1 * f1 * 2.5f;
					float f4 = Mathf.Ceil(f3 * 50f) + 14f;

					if (f > f4)
					{
						f = f4;
					}

					f += 64f;
				}
			}

			// Local column coordinates come from the low four bits; x = -3 gives l = 13, so
			// negative world coordinates also map into 0..15.
			int k = z & 0xF;
			int l = x & 0xF;
			int i1 = 63;
			BlockData bedRock = BlockDataFactory.CreateBlockData(BlockFactory.StainedClayId, 1, BlockConstants.SOLID);
			// j1 is how many stone blocks get covered under a surface. noiseValue 1.5 gives (int)
			// 3.5..3.75 = 3, while noiseValue -9 gives 0, which selects the bare-stone branch
			// below.
			int j1 = (int) (noiseValue / 3.0D + 3.0D + random.NextDouble() * 0.25D);
			// k1 counts the blocks still to cover in the current stone run. -1 means the walk has
			// not yet met the run's top, and air resets it, so the next stone block starts a new
			// run.
			int k1 = -1;
			// Chooses hardened clay over bands at the surface, and dirt over grass on _flagB caps.
			// noiseValue 0 gives cos 0 = 1 (true), and noiseValue 3 gives cos π = -1 (false).
			bool flag1 = Mathf.Cos(noiseValue / 3f * Mathf.PI) > 0.0D;
			bool flag2 = false;
			BlockData blockToComplete = BlockDataFactory.CreateBlockData(BlockFactory.StainedClayId);
			BlockData blockToGenerate = blockToComplete;

			for (int l1 = 255; l1 >= 0; l1--)
			{
				BlockData block = GetBlock(chunkContent, l, l1, k);

				// Fills air under the raised height with stone, which the checks below then see.
				if (block.Id == BlockFactory.AirId && l1 < (int) f)
				{
					SetBlock(chunkContent, l, l1, k, BlockFactory.StoneId);
					block = GetBlock(chunkContent, l, l1, k);
				}

				// Next(5) is drawn for every y, so y 0 is always bedrock and y 4 only when the
				// draw is 4, a one-in-five chance. These draws also advance random for everything
				// after.
				if (l1 <= random.Next(5))
				{
					SetBlock(chunkContent, l, l1, k, BlockFactory.BedrockId);
				}
				else if (block.Id == BlockFactory.AirId)
				{
					k1 = -1;
				}
				else if (block.Id == BlockFactory.StoneId)
				{
					if (k1 == -1)
					{
						flag2 = false;

						if (j1 <= 0)
						{
							blockToComplete = BlockDataFactory.CreateBlockData(BlockFactory.AirId);
							blockToGenerate = BlockDataFactory.CreateBlockData(BlockFactory.StoneId);
						}
						else if (l1 >= i1 - 4 && l1 <= i1 + 1)
						{
							blockToComplete = BlockDataFactory.CreateBlockData(BlockFactory.StainedClayId);
							blockToGenerate = blockToComplete;
						}

						if (l1 < i1 && block.IsEmpty)
						{
							blockToComplete = BlockDataFactory.CreateBlockData(BlockFactory.StillWaterId);
						}

						// Run depth grows with height above i1: j1 = 3 at l1 = 80 gives 3 + 17 =
						// 20 blocks to cover below this one.
						k1 = j1 + Mathf.Max(0, l1 - i1);

						if (l1 < i1 - 1)
						{
							SetBlock(chunkContent, l, l1, k, blockToGenerate.Id, blockToGenerate.Metadata);

							if (blockToGenerate.Id == BlockFactory.StainedClayId)
							{
								SetBlock(chunkContent, l, l1, k, bedRock.Id, bedRock.Metadata);
							}
						}
						else if (_flagB && l1 > 86 + j1 * 2)
						{
							if (flag1)
							{
								SetBlock(chunkContent, l, l1, k, BlockFactory.DirtId, 1);
							}
							else
							{
								SetBlock(chunkContent, l, l1, k, BlockFactory.DirtWithGrassId);
							}
						}
						else if (l1 <= i1 + 3 + j1)
						{
							SetBlock(chunkContent, l, l1, k, BlockFactory.SandId, 1);
							flag2 = true;
						}
						else
						{
							BlockData state;

							if (l1 >= 64 && l1 <= 127)
							{
								if (flag1)
								{
									state = BlockDataFactory.CreateBlockData(BlockFactory.HardenedClayId);
								}
								else
								{
									state = GenerateBlockData(x, l1, z);
								}
							}
							else
							{
								state = bedRock;
							}

							SetBlock(chunkContent, l, l1, k, state.Id, state.Metadata);
						}
					}
					else if (k1 > 0)
					{
						k1--;

						if (flag2)
						{
							SetBlock(chunkContent, l, l1, k, bedRock.Id, bedRock.Metadata);
						}
						else
						{
							BlockData state1 = GenerateBlockData(x, l1, z);
							SetBlock(chunkContent, l, l1, k, state1.Id, state1.Metadata);
						}
					}
				}
			}
		}

		protected BlockData GetBlock(IChunkContent chunkContent, int x, int y, int z)
		{
			// Reads with the coordinates as given, so callers pass local x and z in 0..15. z takes
			// the low four bits, y the next, and x sits above at Chunk.SIZE_YZ_BITS.
			return chunkContent.Blocks[z + (y << 4) + (x << Chunk.SIZE_YZ_BITS)];
		}

		protected void SetBlock(IChunkContent chunkContent, int x, int y, int z, byte id, byte metadata = 0)
		{
			Vector3i loc = Chunk.ToLocalPosition(x, y, z);
			// The height map stays one above the highest written block: hm 70 with y 80 becomes
			// 81. Every block written here carries BlockConstants.SOLID.
			short hm = chunkContent.HeightMap[loc.X][loc.Z];

			// A block at or above the column's height raises it to one above the block.
			if (hm < y + 1)
			{
				chunkContent.HeightMap[loc.X][loc.Z] = (short) (y + 1);
			}

			chunkContent.Blocks[loc.Z + (y << 4) + (loc.X << Chunk.SIZE_YZ_BITS)] = BlockDataFactory.CreateBlockData(id, metadata, BlockConstants.SOLID);
		}

		private BlockData GenerateBlockData(int x, int y, int z)
		{
			int i = (int) Mathf.Round(_generatorA.func_151601_a(x / 512f, x / 512f) * 2f);
			// Wraps into the table: y = 100 with i = -1 gives 163 % 64 = 35. The added 64 keeps
			// the sum non-negative for small y with a negative i, since C# % keeps the left
			// operand's sign.
			return _blocks[(y + i + 64) % 64];
		}

		/// <summary>
		/// All draws come from one Random seeded with seed, so a given seed yields the same table.
		/// Later passes overwrite earlier ones, and reordering the draws changes every table.
		/// </summary>
		private void GenerateBlocks(int seed)
		{
			BlockData orange = BlockDataFactory.CreateBlockData(BlockFactory.HardenedClayId);
			BlockData brown = BlockDataFactory.CreateBlockData(BlockFactory.StainedClayId, 4, BlockConstants.SOLID);
			BlockData yellow = BlockDataFactory.CreateBlockData(BlockFactory.StainedClayId, 14, BlockConstants.SOLID);
			BlockData orange2 = BlockDataFactory.CreateBlockData(BlockFactory.StainedClayId, 0, BlockConstants.SOLID);
			BlockData lightGray = BlockDataFactory.CreateBlockData(BlockFactory.StainedClayId, 6, BlockConstants.SOLID);
			int i = 0;
			_blocksSeed = seed;
			_blocks = new BlockData[64];

			for (int j = 0; j < _blocks.Length; j++)
			{
				_blocks[j] = orange;
			}

			System.Random random = new System.Random(seed);
			_generatorA = new NoiseGeneratorPerlin(random, 1);

			// k gains 1 to 5 here plus 1 from the loop, so clay with metadata 1 first lands at
			// index 1 to 5 and then at gaps of 2 to 6; index 0 is never set by this pass.
			for (int k = 0; k < _blocks.Length; k++)
			{
				k += random.Next(5) + 1;

				if (k < _blocks.Length)
				{
					_blocks[k] = BlockDataFactory.CreateBlockData(BlockFactory.StainedClayId, 1, BlockConstants.SOLID);
				}
			}

			// Two to five brown runs of one to three rows each, at random starts and cut off at
			// index 63; the yellow pass below does the same with runs of two to four.
			int nextInt = random.Next(4) + 2;

			for (int l = 0; l < nextInt; l++)
			{
				i = random.Next(3) + 1;

				for (int l1 = random.Next(64), i2 = 0; l1 + i2 < 64 && i2 < i; i2++)
				{
					_blocks[l1 + i2] = brown;
				}
			}

			nextInt = random.Next(4) + 2;

			for (int i1 = 0; i1 < nextInt; i1++)
			{
				i = random.Next(3) + 2;

				for (int i3 = random.Next(64), a = 0; i3 + a < 64 && a < i; a++)
				{
					_blocks[i3 + a] = yellow;
				}
			}

			// Three to five single orange2 rows at offsets that grow by 4 to 19 each time. Each
			// row has a lightGray neighbour above and below, each with a one-in-two chance; the
			// inner loop runs at most once.
			nextInt = random.Next(3) + 3;
			i = 0;

			for (int j3 = 0; j3 < nextInt; j3++)
			{
				i += random.Next(16) + 4;

				for (int k3 = 0; i + k3 < 64 && k3 < 1; k3++)
				{
					_blocks[i + k3] = orange2;

					if (i + k3 > 1 && random.NextDouble() > 0.5D)
					{
						_blocks[i + k3 - 1] = lightGray;
					}

					if (i + k3 < 63 && random.NextDouble() > 0.5D)
					{
						_blocks[i + k3 + 1] = lightGray;
					}
				}
			}
		}
	}
}
