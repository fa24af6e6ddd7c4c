/*
 * Builds a chunk's base terrain, then its biome surface layers. GenerateTerrain samples four noise
 * fields on a coarse 5 by 5 grid of columns, each 33 layers tall, and shapes each column from a 5
 * by 5 neighbourhood of biomes. It then interpolates the densities into 16 × 16 × 256 blocks of
 * stone, of still water below SeaLevel, or of air. ReplaceBiomeBlocks works on the blocks already
 * in the chunk: each biome rewrites its columns using a 16 by 16 surface noise buffer, and the
 * height map is refreshed one column at a time. The two methods read different biome grids:
 * GenerateTerrain expects one 10 wide with a two-cell border, and ReplaceBiomeBlocks expects one
 * 16 wide.
 */
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Tools.Map;
using Planet.Tools.Noise;
using MathU = UnityEngine.MathU;

namespace Planet.Service.Singleplayer.ChunkContent.Generator
{
    public class StandardTerrainMediumCaves : ITerrainGenerationMethod
	{
		/// <summary>
		/// Vertical block index below which a non-solid cell becomes still water instead of air in
		/// GenerateTerrain.
		/// </summary>
		private const int SeaLevel = 63;

		private readonly IBiomeLibrary _biomeLibrary;

		private readonly IBlockDataFactory _blockDataFactory;

		private readonly NoiseGeneratorOctaves _depthNoise;

		private readonly NoiseGeneratorOctaves _mainNoise;

		private readonly NoiseGeneratorOctaves _minLimitNoise;

		private readonly NoiseGeneratorOctaves _maxLimitNoise;

		private readonly NoiseGeneratorPerlin _surfaceNoise;

		/// <summary>
		/// A 5 by 5 smoothing kernel at index (i + 2) + (j + 2) * 5, filled once in the
		/// constructor.
		/// </summary>
		private readonly float[] _biomeWeights;

		/// <summary>
		/// A 16 by 16 surface noise buffer, passed to the surface noise call and replaced by its
		/// result on every ReplaceBiomeBlocks.
		/// </summary>
		private float[] _surfaceDepthBuffer;

		public StandardTerrainMediumCaves(IBiomeLibrary biomeLibrary, IBlockDataFactory blockDataFactory, int seed)
		{
			_surfaceDepthBuffer = new float[256];
			// Every noise generator is built, in this order, from one Random seeded with seed.
			var random = new System.Random(seed);
			_minLimitNoise = new NoiseGeneratorOctaves(random, 16);
			_maxLimitNoise = new NoiseGeneratorOctaves(random, 16);
			_mainNoise = new NoiseGeneratorOctaves(random, 8);
			_depthNoise = new NoiseGeneratorOctaves(random, 16);
			_surfaceNoise = new NoiseGeneratorPerlin(random, 4);
			_biomeLibrary = biomeLibrary;
			_blockDataFactory = blockDataFactory;
			_biomeWeights = new float[25];

			for (var i = -2; i <= 2; ++i)
			{
				for (var j = -2; j <= 2; ++j)
				{
					// Weight falls with distance from the centre: 10 / sqrt(0.2) ≈ 22.4 at (0, 0),
					// and 10 / sqrt(8.2) ≈ 3.5 at a corner.
					var f = 10.0f / MathU.Sqrt((i * i) + (j * j) + 0.2f);
					_biomeWeights[i + 2 + ((j + 2) * 5)] = f;
				}
			}
		}

		public void GenerateTerrain(Vector2i chunkPos, int noiseBlockOffset, IChunkContent chunkContent, int[] biomes)
		{
			BlockData[] blocks = chunkContent.Blocks;
			// Holds 5 × 5 columns × 33 layers of density, stored at (i1 * 5 + j1) * 33 + layer.
			var heightList = new float[825];

			// Gives one depth value per coarse column, read through k in the same order as the
			// column loop below.
			float[] noiseData1 = _depthNoise.GenerateNoiseOctaves(null, chunkPos.X * 4, chunkPos.Z * 4, 5, 5, 200f, 200f, 0.5f);

			float factor = 684.412F;
			float heightFactor = 684.412F;
			// Main noise sets the blend between the min and max limit noise below; each of the
			// three has 5 × 33 × 5 samples, read through l.
			float[] noiseData2 = _mainNoise.GenerateNoiseOctaves(null, chunkPos.X * 4, 0, chunkPos.Z * 4, 5, 33, 5, factor / 80.0f, heightFactor / 160.0f, factor / 80.0f);
			float[] noiseData3 = _minLimitNoise.GenerateNoiseOctaves(null, chunkPos.X * 4, 0, chunkPos.Z * 4, 5, 33, 5, factor, heightFactor, factor);
			float[] noiseData4 = _maxLimitNoise.GenerateNoiseOctaves(null, chunkPos.X * 4, 0, chunkPos.Z * 4, 5, 33, 5, factor, heightFactor, factor);

			var k = 0;
			var l = 0;

			for (var i1 = 0; i1 < 5; ++i1)
			{
				for (var j1 = 0; j1 < 5; ++j1)
				{
					var f = 0.0f;
					var f1 = 0.0f;
					var f2 = 0.0f;
					var k1 = 2;
					// The biome grid is 10 wide with a two-cell border, so this is the column's
					// centre biome; the neighbourhood loop reaches indices 0 to 6 on each axis.
					IBiomeGenBase biomegenbase = _biomeLibrary.BiomesList[biomes[i1 + 2 + ((j1 + 2) * 10)]];

					for (var l1 = -k1; l1 <= k1; ++l1)
					{
						for (var i2 = -k1; i2 <= k1; ++i2)
						{
							IBiomeGenBase biomegenbase1 = _biomeLibrary.BiomesList[biomes[i1 + l1 + 2 + ((j1 + i2 + 2) * 10)]];

							float baseHeight = biomegenbase1.GetBaseHeight();
							float heightVariation = biomegenbase1.GetHeightVariation();
							// A biome weighs less the higher its base height, because the weight
							// is divided by baseHeight + 2. A neighbour higher than the centre
							// counts half again, so higher neighbours pull the column up less.
							float weight = _biomeWeights[l1 + 2 + ((i2 + 2) * 5)] / (baseHeight + 2.0f);

							if (biomegenbase1.GetBaseHeight() > biomegenbase.GetBaseHeight())
							{
								weight /= 2.0f;
							}

							f += heightVariation * weight;
							f1 += baseHeight * weight;
							f2 += weight;
						}
					}

					// After these steps, f holds the weighted mean height variation and f1 the
					// weighted mean base height. A non-negative f ends up at least 0.1, and f1 =
					// 0.5 maps to (2 - 1) / 8 = 0.125.
					f /= f2;
					f1 /= f2;
					f = (f * 0.9f) + 0.1f;
					f1 = (((f1 * 4) - 1) / 8);
					// Folds depth noise into a small offset. A negative value is flipped and
					// scaled by 0.3, then the value is shifted by * 3 - 2 and limited to about
					// -0.357..0 or 0..0.125. Example: 0.5 gives -0.5, then -0.25, then about
					// -0.089.
					float noise = noiseData1[k] / 8000.0F;

					if (noise < 0.0D)
					{
						noise = -noise * 0.3f;
					}

					noise = (noise * 3.0f) - 2.0f;

					if (noise < 0.0F)
					{
						noise /= 2.0F;

						if (noise < -1.0F)
						{
							noise = -1.0F;
						}

						noise /= 1.4F;
						noise /= 2.0F;
					}
					else
					{
						if (noise > 1.0f)
						{
							noise = 1.0f;
						}

						noise /= 8.0f;
					}

					k++;
					float globalVariable = f1;
					float globalVariable2 = f;

					globalVariable += noise * 0.2f;
					globalVariable = globalVariable * 8.5f / 8.0F;

					// f4 is the layer where the base density crosses zero. With no offset it is
					// 8.5; layers above it lean toward air and layers below lean toward stone.
					float f4 = 8.5f + globalVariable * 4.0f;

					for (var i4 = 0; i4 < 33; ++i4)
					{
						// This is the distance from f4 times 6, divided by the column's variation.
						// Below f4 the value is multiplied by 4, so d0 grows four times as fast
						// going down as it falls going up.
						float f5 = ((i4 - f4) * 12 * 128.0F / 256.0F) / globalVariable2;

						if (f5 < 0.0f)
						{
							f5 *= 4.0f;
						}

						float d1 = noiseData3[l] / 512.0f;
						float d2 = noiseData4[l] / 512.0f;
						float d3 = (noiseData2[l] / 10.0f + 1.0f) / 2.0f;
						float d0 = MathU.DenormalizeClamp(d1, d2, d3) - f5;

						// The top three layers fade toward -10: layer 30 keeps two thirds of d0,
						// and layer 32 is exactly -10.
						if (i4 > 29)
						{
							float d4 = (i4 - 29) / 3.0f;
							d0 = (d0 * (1.0f - d4)) + (-10.0f * d4);
						}

						heightList[l] = d0;
						++l;
					}
				}
			}
			// Trilinear interpolation: each of the 4 × 4 cells between neighbouring columns, over
			// each of the 32 layer gaps, is split into 4 × 4 × 8 blocks.
			k = 0;

			for (; k < 4; ++k)
			{
				l = k * 5;
				var j2 = (k + 1) * 5;

				for (var k2 = 0; k2 < 4; ++k2)
				{
					// The cell's corner columns are (k, k2), (k, k2 + 1), (k + 1, k2) and (k + 1,
					// k2 + 1) in heightList's column layout.
					var l2 = (l + k2) * 33;
					var i3 = (l + k2 + 1) * 33;
					var j3 = (j2 + k2) * 33;
					var names = (j2 + k2 + 1) * 33;

					for (var j4 = 0; j4 < 32; ++j4)
					{
						float d5 = 0.125f;
						float d6 = heightList[l2 + j4];
						float d7 = heightList[i3 + j4];
						float d8 = heightList[j3 + j4];
						float d9 = heightList[names + j4];
						// The per-block step across the 8 blocks between layer j4 and layer j4 +
						// 1.
						float d10 = (heightList[l2 + j4 + 1] - d6) * d5;
						float d11 = (heightList[i3 + j4 + 1] - d7) * d5;
						float d12 = (heightList[j3 + j4 + 1] - d8) * d5;
						float d13 = (heightList[names + j4 + 1] - d9) * d5;

						for (var k4 = 0; k4 < 8; ++k4)
						{
							float d14 = 0.25f;
							float d15 = d6;
							float d16 = d7;
							float d17 = (d8 - d6) * d14;
							float d18 = (d9 - d7) * d14;

							for (var l4 = 0; l4 < 4; ++l4)
							{
								float d19 = 0.25f;
								float d20 = (d16 - d15) * d19;
								// Starts one step back because the test below adds d20 before
								// comparing, so the first block uses d15 itself.
								float d21 = d15 - d20;

								for (var i5 = 0; i5 < 4; ++i5)
								{
									// The value named x runs from 0 to 255 off the layer index and
									// goes into the << 4 slot of the block index, the slot
									// CalculateHeightMap reads as height; y here is a horizontal
									// index.
									int x = (j4 * 8) + k4;
									int z = (k2 * 4) + i5;
									int y = (k * 4) + l4;

									// Positive density gives stone; otherwise a height below
									// SeaLevel gives still water and anything higher gives air.
									if ((d21 += d20) > 0.0f)
									{
										BlockData blockData = _blockDataFactory.CreateBlockData(BlockFactory.StoneId, 0);
										blocks[z + (x << 4) + (y << Chunk.SIZE_YZ_BITS)] = blockData;
									}
									else if ((j4 * 8) + k4 < SeaLevel)
									{
										BlockData blockData = _blockDataFactory.CreateBlockData(BlockFactory.StillWaterId, 0);
										blocks[z + (x << 4) + (y << Chunk.SIZE_YZ_BITS)] = blockData;
									}
									else
									{
										BlockData blockData = _blockDataFactory.CreateBlockData(BlockFactory.AirId, 0);
										blocks[z + (x << 4) + (y << Chunk.SIZE_YZ_BITS)] = blockData;
									}
								}

								d15 += d17;
								d16 += d18;
							}

							d6 += d10;
							d7 += d11;
							d8 += d12;
							d9 += d13;
						}
					}
				}
			}

		}

		public void ReplaceBiomeBlocks(Vector2i position, int seed, IChunkContent chunkContent, int[] biomes)
		{
			float var4 = 0.03125f;
			// Samples surface noise at scale 1/16 over the chunk's 16 by 16 columns; the returned
			// array replaces the buffer.
			_surfaceDepthBuffer = _surfaceNoise.func_151599_a(_surfaceDepthBuffer, position.X * 16, position.Z * 16, 16, 16, var4 * 2.0F, var4 * 2.0F, 1.0F);
			// A per-chunk Random seeded from the chunk position, with the long product truncated
			// to int.
			var rand = new System.Random((int) (position.X * 341873128712L + (position.Z * 132897987541L)));

			for (int i = 0; i < 16; ++i)
			{
				for (int j = 0; j < 16; ++j)
				{
					// The biome grid and the depth noise run x first, so column (i, j) is at j * 16 + i.
					IBiomeGenBase biomegenbase = _biomeLibrary.BiomesList[biomes[i + (j * 16)]];
					biomegenbase.GenTerrainBlocks(rand, chunkContent, position.X * 16 + i, position.Z * 16 + j, _surfaceDepthBuffer[i + (j * 16)]);
					// Recomputed right after the biome has rewritten this column.
					CalculateHeightMap(i, j, chunkContent);
				}
			}
		}

		/// <summary>
		/// Scans a column from the bottom. Every opaque or fluid block sets HeightMap to one above
		/// itself and gets SkyLight 7, so the height ends one above the highest such block. A
		/// column with no such block keeps its old height.
		/// </summary>
		private void CalculateHeightMap(int x, int z, IChunkContent chunkContent)
		{

			for (var i = 0; i < Chunk.SIZE_Y; ++i)
			{
				BlockData blockData = chunkContent.Blocks[z + (i << 4) + (x << Chunk.SIZE_YZ_BITS)];

				if (!blockData.IsTransparent || blockData.IsFluid)
				{
					chunkContent.HeightMap[x][z] = (byte)(i + 1);
					chunkContent.Blocks[z + (i << 4) + (x << Chunk.SIZE_YZ_BITS)].SkyLight = 7;
				}
			}
		}
	}
}
