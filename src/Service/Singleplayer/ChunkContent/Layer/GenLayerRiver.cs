namespace Planet.Service.Singleplayer.ChunkContent.Layer
{
	/// <summary>
	/// Draws rivers (7) on the borders between areas of the river branch: a cell whose reduced
	/// value differs from any of its four orthogonal neighbours is river, any other cell is -1.
	/// </summary>
	public class GenLayerRiver : GenLayer
	{
		private const int River = 7;

		public GenLayerRiver(long seed, GenLayer parent) : base(seed)
		{
			Parent = parent;
		}

		public override int[] GetInts(int areaX, int areaY, int areaWidth, int areaHeight)
		{
			int width = areaWidth + 2;
			int[] input = Parent.GetInts(areaX - 1, areaY - 1, width, areaHeight + 2);
			int[] array = new int[areaWidth * areaHeight];
			for (int i = 0; i < areaHeight; i++)
			{
				for (int j = 0; j < areaWidth; j++)
				{
					int west = Reduce(input[j + (i + 1) * width]);
					int east = Reduce(input[j + 2 + (i + 1) * width]);
					int north = Reduce(input[j + 1 + i * width]);
					int south = Reduce(input[j + 1 + (i + 2) * width]);
					int center = Reduce(input[j + 1 + (i + 1) * width]);
					bool border = center != west || center != east || center != north || center != south;
					array[j + i * areaWidth] = border ? River : -1;
				}
			}
			return array;
		}

		/// <summary>
		/// Land values from 2 up fold into 2 and 3, so borders fall between two random halves.
		/// </summary>
		private static int Reduce(int value)
		{
			return value >= 2 ? 2 + (value & 1) : value;
		}
	}
}
