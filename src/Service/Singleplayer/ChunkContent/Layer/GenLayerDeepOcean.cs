/*
 * Writes 24 for a 0 cell whose four orthogonal neighbours, read from a parent area widened by one
 * cell, are all 0; every other cell is copied, and no random draw is made.
 */
namespace Planet.Service.Singleplayer.ChunkContent.Layer
{
	public class GenLayerDeepOcean : GenLayer
	{
		public GenLayerDeepOcean(long seed, GenLayer parent) : base(seed)
		{
			Parent = parent;
		}

		public override int[] GetInts(int areaX, int areaY, int areaWidth, int areaHeight)
		{
			int dX = areaX - 1;
			int dZ = areaY - 1;
			int x = areaWidth + 2;
			int y = areaHeight + 2;
			int[] ints = Parent.GetInts(dX, dZ, x, y);
			int[] array = new int[areaWidth * areaHeight];
			for (int i = 0; i < areaHeight; i++)
			{
				for (int j = 0; j < areaWidth; j++)
				{
					int num = ints[j + 1 + (i + 1 - 1) * (areaWidth + 2)];
					int num2 = ints[j + 1 + 1 + (i + 1) * (areaWidth + 2)];
					int num3 = ints[j + 1 - 1 + (i + 1) * (areaWidth + 2)];
					int num4 = ints[j + 1 + (i + 1 + 1) * (areaWidth + 2)];
					int z = ints[j + 1 + (i + 1) * x];
					int num5 = 0;
					if (num == 0)
					{
						num5++;
					}
					if (num2 == 0)
					{
						num5++;
					}
					if (num3 == 0)
					{
						num5++;
					}
					if (num4 == 0)
					{
						num5++;
					}
					// num5 > 3 means all four neighbours are 0; a 0 centre with three 0 neighbours
					// stays 0.
					if (z == 0 && num5 > 3)
					{
						array[j + i * areaWidth] = 24;
					}
					else
					{
						array[j + i * areaWidth] = z;
					}
				}
			}
			return array;
		}
	}
}
