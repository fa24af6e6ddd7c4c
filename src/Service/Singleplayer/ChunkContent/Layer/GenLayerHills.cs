/*
 * Turns some biome ids into a paired id, taking ids from Parent and a per-cell number from a
 * second parent, both read over an area widened by one cell. A change is written only when at
 * least three of the four orthogonal neighbours match the original id, so a lone cell keeps its
 * id.
 */
using Planet.Scripts.Enums;
using Planet.Service.Singleplayer.ChunkContent.Layer;

namespace Planet.Service.SinglePlayer.ChunkContent.Layer
{
	public class GenLayerHills : GenLayer
	{
		public GenLayerHills(long seed, GenLayer parent, GenLayer parent2) : base(seed)
		{
			Parent = parent;
			this._parent2 = parent2;
		}

		public override int[] GetInts(int areaX, int areaY, int areaWidth, int areaHeight)
		{
			int[] ints = Parent.GetInts(areaX - 1, areaY - 1, areaWidth + 2, areaHeight + 2);
			int[] ints2 = this._parent2.GetInts(areaX - 1, areaY - 1, areaWidth + 2, areaHeight + 2);
			int[] array = new int[areaWidth * areaHeight];
			for (int i = 0; i < areaHeight; i++)
			{
				for (int j = 0; j < areaWidth; j++)
				{
					InitChunkSeed((long)(j + areaX), (long)(i + areaY));
					int num = ints[j + 1 + (i + 1) * (areaWidth + 2)];
					int num2 = ints2[j + 1 + (i + 1) * (areaWidth + 2)];
					// flag is true when num2 - 2 is a multiple of 29, e.g. 2, 31 or 60.
					bool flag = (num2 - 2) % 29 == 0;
					// A remainder of 1 (num2 = 3, 32, ...) keeps any nonzero id below 128 without
					// a draw.
					if (num != 0 && num2 >= 2 && (num2 - 2) % 29 == 1 && num < 128)
					{
						array[j + i * areaWidth] = num;
					}
					else if (this.NextInt(3) != 0 && !flag)
					{
						array[j + i * areaWidth] = num;
					}
					else
					{
						// num3 is the candidate id; ids not listed below, along with 0 and 30, map
						// to themselves and are kept.
						int num3 = num;
						if (num == 2)
						{
							num3 = 17;
						}
						else if (num == 4)
						{
							num3 = 18;
						}
						else if (num == 27)
						{
							num3 = 28;
						}
						else if (num == 29)
						{
							num3 = 1;
						}
						else if (num == 5)
						{
							num3 = 19;
						}
						else if (num == 32)
						{
							num3 = 33;
						}
						else if (num == 30)
						{
							num3 = 30;
						}
						else if (num == 1)
						{
							// A 1 draws again: 18 one time in three, 4 otherwise.
							if (this.NextInt(3) == 0)
							{
								num3 = 18;
							}
							else
							{
								num3 = 4;
							}
						}
						else if (num == 12)
						{
							num3 = 13;
						}
						else if (num == 21)
						{
							num3 = 22;
						}
						else if (num == 0)
						{
							num3 = 0;
						}
						else if (num == 3)
						{
							num3 = 34;
						}
						else if (num == 35)
						{
							num3 = 36;
						}
						else if (this.BiomesEqualOrMesaPlateau(num, 38))
						{
							num3 = 37;
						}
						// With flag set, a changed candidate becomes num's Mutated2Base entry, or
						// num itself when there is none, and the test below then keeps it.
						if (flag && num3 != num)
						{
							num3 = (int)(GenLayerHills.Mutated2Base.ContainsKey((BiomeType)num) ? GenLayerHills.Mutated2Base[(BiomeType)num] : ((BiomeType)num));
						}
						if (num3 == num)
						{
							array[j + i * areaWidth] = num;
						}
						else
						{
							int biomeIDA = ints[j + 1 + (i + 1 - 1) * (areaWidth + 2)];
							int biomeIDA2 = ints[j + 1 + 1 + (i + 1) * (areaWidth + 2)];
							int biomeIDA3 = ints[j + 1 - 1 + (i + 1) * (areaWidth + 2)];
							int biomeIDA4 = ints[j + 1 + (i + 1 + 1) * (areaWidth + 2)];
							int num5 = 0;
							if (this.BiomesEqualOrMesaPlateau(biomeIDA, num))
							{
								num5++;
							}
							if (this.BiomesEqualOrMesaPlateau(biomeIDA2, num))
							{
								num5++;
							}
							if (this.BiomesEqualOrMesaPlateau(biomeIDA3, num))
							{
								num5++;
							}
							if (this.BiomesEqualOrMesaPlateau(biomeIDA4, num))
							{
								num5++;
							}
							// E.g. neighbours 2, 2, 2, 5 around a 2 give num5 = 3, so 17 is
							// written; 2, 2, 5, 5 leaves 2.
							if (num5 >= 3)
							{
								array[j + i * areaWidth] = num3;
							}
							else
							{
								array[j + i * areaWidth] = num;
							}
						}
					}
				}
			}
			return array;
		}

		/// <summary>
		/// Second input, read over the same widened area as Parent.
		/// </summary>
		private readonly GenLayer _parent2;
	}
}
