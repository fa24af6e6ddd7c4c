namespace Planet.Service.Singleplayer.ChunkContent.Layer
{
	/// <summary>
	/// Removes single-cell ragged edges: a cell between two equal neighbours on one axis takes
	/// their value; when both axes agree on different values one of them is drawn.
	/// </summary>
	public class GenLayerSmooth : GenLayer
	{
		public GenLayerSmooth(long seed, GenLayer parent) : base(seed)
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
					int west = input[j + (i + 1) * width];
					int east = input[j + 2 + (i + 1) * width];
					int north = input[j + 1 + i * width];
					int south = input[j + 1 + (i + 2) * width];
					int value = input[j + 1 + (i + 1) * width];

					if (west == east && north == south)
					{
						InitChunkSeed((long)(j + areaX), (long)(i + areaY));
						value = NextInt(2) == 0 ? west : north;
					}
					else if (west == east)
					{
						value = west;
					}
					else if (north == south)
					{
						value = north;
					}

					array[j + i * areaWidth] = value;
				}
			}
			return array;
		}
	}
}
