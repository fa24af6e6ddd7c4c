/*
 * Adjusts biome ids where they meet: each cell is checked against its four orthogonal neighbours,
 * read from a parent area widened by one cell, and its id is swapped when those neighbours rule it
 * out. No NextInt draw is made.
 */
using Planet.Service.Singleplayer.ChunkContent.Layer;

namespace Planet.Service.SinglePlayer.ChunkContent.Layer
{
	public class GenLayerBiomeEdge : GenLayer
	{
		public GenLayerBiomeEdge(long seed, GenLayer parent) : base(seed)
		{
			Parent = parent;
		}

		public override int[] GetInts(int areaX, int areaY, int areaWidth, int areaHeight)
		{
			int[] ints = Parent.GetInts(areaX - 1, areaY - 1, areaWidth + 2, areaHeight + 2);
			int[] array = new int[areaWidth * areaHeight];
			for (int i = 0; i < areaHeight; i++)
			{
				for (int j = 0; j < areaWidth; j++)
				{
					InitChunkSeed((long)(j + areaX), (long)(i + areaY));
					int num = ints[j + 1 + (i + 1) * (areaWidth + 2)];
					// ReplaceBiomeEdge handles a centre of 32 and then returns true, so the rules
					// for 2 and 6 below run only for other ids.
					if (!this.ReplaceBiomeEdge(ints, array, j, i, areaWidth, num, 32, 5))
					{
						if (num == 2)
						{
							// num2 to num5 are the neighbours in the previous row, to the right,
							// to the left and in the next row; a 2 touching any 12 becomes 3.
							int num2 = ints[j + 1 + (i + 1 - 1) * (areaWidth + 2)];
							int num3 = ints[j + 1 + 1 + (i + 1) * (areaWidth + 2)];
							int num4 = ints[j + 1 - 1 + (i + 1) * (areaWidth + 2)];
							int num5 = ints[j + 1 + (i + 1 + 1) * (areaWidth + 2)];
							if (num2 != 12 && num3 != 12 && num4 != 12 && num5 != 12)
							{
								array[j + i * areaWidth] = num;
							}
							else
							{
								array[j + i * areaWidth] = 3;
							}
						}
						else if (num == 6)
						{
							int num6 = ints[j + 1 + (i + 1 - 1) * (areaWidth + 2)];
							int num7 = ints[j + 1 + 1 + (i + 1) * (areaWidth + 2)];
							int num8 = ints[j + 1 - 1 + (i + 1) * (areaWidth + 2)];
							int num9 = ints[j + 1 + (i + 1 + 1) * (areaWidth + 2)];
							// A 6 touching 2, 30 or 12 becomes 1; otherwise a 6 touching 21
							// becomes 21, and otherwise it stays 6.
							if (num6 != 2 && num7 != 2 && num8 != 2 && num9 != 2 && num6 != 30 && num7 != 30 && num8 != 30 && num9 != 30 && num6 != 12 && num7 != 12 && num8 != 12 && num9 != 12)
							{
								if (num6 != 21 && num9 != 21 && num7 != 21 && num8 != 21)
								{
									array[j + i * areaWidth] = num;
								}
								else
								{
									array[j + i * areaWidth] = 21;
								}
							}
							else
							{
								array[j + i * areaWidth] = 1;
							}
						}
						else
						{
							array[j + i * areaWidth] = num;
						}
					}
				}
			}
			return array;
		}

		/// <summary>
		/// Acts only when biomeId equals biomeId2: the cell keeps its id when all four neighbours
		/// match biomeId2 and becomes biomeId3 otherwise; returning true tells the caller the cell
		/// is already written.
		/// </summary>
		private bool ReplaceBiomeEdge(int[] aint, int[] aint1, int x, int z, int areaWidth, int biomeId, int biomeId2, int biomeId3)
		{
			if (biomeId != biomeId2)
			{
				return false;
			}
			int biomeIDA = aint[x + 1 + (z + 1 - 1) * (areaWidth + 2)];
			int biomeIDA2 = aint[x + 1 + 1 + (z + 1) * (areaWidth + 2)];
			int biomeIDA3 = aint[x + 1 - 1 + (z + 1) * (areaWidth + 2)];
			int biomeIDA4 = aint[x + 1 + (z + 1 + 1) * (areaWidth + 2)];
			// Each neighbour is the first argument, so a neighbour of 38 or 39 never matches 32.
			if (BiomesEqualOrMesaPlateau(biomeIDA, biomeId2) && BiomesEqualOrMesaPlateau(biomeIDA2, biomeId2) && BiomesEqualOrMesaPlateau(biomeIDA3, biomeId2) && BiomesEqualOrMesaPlateau(biomeIDA4, biomeId2))
			{
				aint1[x + z * areaWidth] = biomeId;
			}
			else
			{
				aint1[x + z * areaWidth] = biomeId3;
			}
			return true;
		}
	}
}
