/*
 * Copies the parent grid, except that a cell of 1 becomes 129 one time in 57; only the centre of
 * the widened parent area is read.
 */
namespace Planet.Service.Singleplayer.ChunkContent.Layer
{
	public class GenLayerRareBiome : GenLayer
	{
		public GenLayerRareBiome(long seed, GenLayer parent) : base(seed)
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
					// The draw runs for every cell; a hit on any id other than 1 still copies that
					// id unchanged.
					if (NextInt(57) == 0)
					{
						if (num == 1)
						{
							array[j + i * areaWidth] = 129;
						}
						else
						{
							array[j + i * areaWidth] = num;
						}
					}
					else
					{
						array[j + i * areaWidth] = num;
					}
				}
			}
			return array;
		}
	}
}
