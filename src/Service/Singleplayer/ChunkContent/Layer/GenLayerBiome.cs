/*
 * Turns each class value 0 to 4 from the parent into a concrete biome id, using the 4-bit tag in
 * bits 8 to 11 to pick a fixed id and the lookup tables otherwise; it reads exactly one parent
 * cell per output cell, with no margin.
 */
using Planet.Service.Singleplayer.ChunkContent.Layer;

namespace Planet.Service.Singleplayer.ChunkContent.Layer
{
	public class GenLayerBiome : GenLayer
	{
		public GenLayerBiome(long seed, GenLayer parent) : base(seed)
		{
			Parent = parent;
		}

		public override int[] GetInts(int areaX, int areaY, int areaWidth, int areaHeight)
		{
			int[] array = new int[areaWidth * areaHeight];
			int[] input = Parent.GetInts(areaX, areaY, areaWidth, areaHeight);
			for (int i = 0; i < areaHeight; i++)
			{
				for (int j = 0; j < areaWidth; j++)
				{
					InitChunkSeed((long)(j + areaX), (long)(i + areaY));
					int num = input[j + i * areaWidth];
					// num2 is the tag in bits 8 to 11 (mask 3840) and -3841 clears them; e.g. 769
					// gives num2 = 3 and num = 1. These are the bits GenLayerEdge's Special mode
					// sets.
					int num2 = (num & 3840) >> 8;
					num &= -3841;
					if (num == 0)
					{
						array[j + i * areaWidth] = num;
					}
					else if (num == 1)
					{
						if (num2 > 0)
						{
							if (NextInt(3) == 0)
							{
								array[j + i * areaWidth] = 39;
							}
							else
							{
								array[j + i * areaWidth] = 38;
							}
						}
						else
						{
							// Repeated entries weight the draw: from this table 2 comes up 3 times
							// in 6, 35 twice and 1 once.
							array[j + i * areaWidth] = _biomeA[NextInt(_biomeA.Length)];
						}
					}
					else if (num == 2)
					{
						if (num2 > 0)
						{
							array[j + i * areaWidth] = 21;
						}
						else
						{
							array[j + i * areaWidth] = _biomeB[NextInt(_biomeB.Length)];
						}
					}
					else if (num == 3)
					{
						if (num2 > 0)
						{
							array[j + i * areaWidth] = 32;
						}
						else
						{
							array[j + i * areaWidth] = _biomeC[NextInt(_biomeC.Length)];
						}
					}
					else if (num == 4)
					{
						array[j + i * areaWidth] = _biomeD[NextInt(_biomeD.Length)];
					}
					else
					{
						// Any class outside 0 to 4 becomes 1.
						array[j + i * areaWidth] = 1;
					}
				}
			}
			return array;
		}

		private readonly int[] _biomeA = new int[]
		{
			2,
			2,
			2,
			35,
			35,
			1
		};

		private readonly int[] _biomeB = new int[]
		{
			4,
			29,
			3,
			1,
			27,
			6
		};

		private readonly int[] _biomeC = new int[]
		{
			4,
			3,
			5,
			1
		};

		private readonly int[] _biomeD = new int[]
		{
			12,
			12,
			12,
			30
		};
	}
}
