/*
 * Reworks the parent grid cell by cell from the four diagonal neighbours of each cell, read from a
 * parent area widened by one cell per side: 0 cells beside nonzero corners may take a corner's
 * value, and positive cells beside 0 corners may become 0.
 */
namespace Planet.Service.Singleplayer.ChunkContent.Layer
{
	public class GenLayerAddIsland : GenLayer
	{
		public GenLayerAddIsland(long seed, GenLayer parent) : base(seed)
		{
			Parent = parent;
		}

		public override int[] GetInts(int areaX, int areaY, int areaWidth, int areaHeight)
		{
			int dX = areaX - 1;
			int dZ = areaY - 1;
			int x = areaWidth + 2;
			int y = areaHeight + 2;
			int[] input = Parent.GetInts(dX, dZ, x, y);
			int[] array = new int[areaWidth * areaHeight];
			for (int i = 0; i < areaHeight; i++)
			{
				for (int j = 0; j < areaWidth; j++)
				{
					// n to n4 are the diagonal corners of the 3x3 block around the cell; n5 is its
					// centre.
					int n = input[j + i * x];
					int n2 = input[j + 2 + i * x];
					int n3 = input[j + (i + 2) * x];
					int n4 = input[j + 2 + (i + 2) * x];
					int n5 = input[j + 1 + (i + 1) * x];
					InitChunkSeed((long)(j + areaX), (long)(i + areaY));
					// A positive centre touching a 0 corner becomes 0 one time in five, except
					// that 4 stays 4; every other case here keeps the centre.
					if (n5 != 0 || (n == 0 && n2 == 0 && n3 == 0 && n4 == 0))
					{
						if (n5 > 0)
						{
							if (n == 0 || n2 == 0 || n3 == 0 || n4 == 0)
							{
								if (NextInt(5) == 0)
								{
									if (n5 == 4)
									{
										array[j + i * areaWidth] = 4;
										continue;
									}
									array[j + i * areaWidth] = 0;
									continue;
								}
								else
								{
									array[j + i * areaWidth] = n5;
									continue;
								}
							}
						}
						array[j + i * areaWidth] = n5;
					}
					else
					{
						// Picks one nonzero corner uniformly: the k-th nonzero corner takes over
						// with chance 1/k and the first always does, so num2's start value never
						// survives; with two nonzero corners each wins half the time.
						int num = 1;
						int num2 = 1;
						if (n != 0)
						{
							if (NextInt(num++) == 0)
							{
								num2 = n;
							}
						}
						if (n2 != 0)
						{
							if (NextInt(num++) == 0)
							{
								num2 = n2;
							}
						}
						if (n3 != 0)
						{
							if (NextInt(num++) == 0)
							{
								num2 = n3;
							}
						}
						if (n4 != 0)
						{
							if (NextInt(num++) == 0)
							{
								num2 = n4;
							}
						}
						// The picked value is written one time in three; otherwise the cell
						// becomes 0 unless the pick was 4.
						if (NextInt(3) == 0)
						{
							array[j + i * areaWidth] = num2;
						}
						else if (num2 == 4)
						{
							array[j + i * areaWidth] = 4;
						}
						else
						{
							array[j + i * areaWidth] = 0;
						}
					}
				}
			}
			return array;
		}
	}
}
