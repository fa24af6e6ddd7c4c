/*
 * Each output cell is read from the centre of a parent grid padded by one cell on every side, so
 * its four neighbours always exist, and the random draw for it is seeded from its world position.
 */
namespace Planet.Service.Singleplayer.ChunkContent.Layer
{
	/// <summary>
	/// Breaks up open sea: an ocean cell whose four orthogonal neighbours are all ocean becomes
	/// land (1) one time in two.
	/// </summary>
	public class GenLayerRemoveTooMuchOcean : GenLayer
	{
		public GenLayerRemoveTooMuchOcean(long seed, GenLayer parent) : base(seed)
		{
			Parent = parent;
		}

		public override int[] GetInts(int areaX, int areaY, int areaWidth, int areaHeight)
		{
			int width = areaWidth + 2;
			// One extra row and column on each side: for a 4x4 area the parent is asked for 6x6,
			// starting one cell up and left.
			int[] input = Parent.GetInts(areaX - 1, areaY - 1, width, areaHeight + 2);
			int[] array = new int[areaWidth * areaHeight];
			for (int i = 0; i < areaHeight; i++)
			{
				for (int j = 0; j < areaWidth; j++)
				{
					int north = input[j + 1 + i * width];
					int east = input[j + 2 + (i + 1) * width];
					int west = input[j + (i + 1) * width];
					int south = input[j + 1 + (i + 2) * width];
					// Input is offset by one row and one column: output (0,0) reads input[1 +
					// width].
					int center = input[j + 1 + (i + 1) * width];
					array[j + i * areaWidth] = center;
					// Seeding by world position, not by index in the area, ties the draw to the
					// cell itself.
					InitChunkSeed((long)(j + areaX), (long)(i + areaY));
					if (center == 0 && north == 0 && east == 0 && west == 0 && south == 0 && NextInt(2) == 0)
					{
						array[j + i * areaWidth] = 1;
					}
				}
			}
			return array;
		}
	}
}
