namespace Planet.Service.Singleplayer.ChunkContent.Layer
{
	/// <summary>
	/// Puts beaches on land cells that touch ocean on a side: stone beach (25) for extreme hills,
	/// cold beach (26) for the snowy biomes, beach (16) for the rest. Ocean, river and swamp
	/// cells, and land away from the sea, are kept.
	/// </summary>
	public class GenLayerShore : GenLayer
	{
		private const int Ocean = 0;
		private const int DeepOcean = 24;
		private const int River = 7;
		private const int Swamp = 6;
		private const int Beach = 16;
		private const int StoneBeach = 25;
		private const int ColdBeach = 26;

		public GenLayerShore(long seed, GenLayer parent) : base(seed)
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
					InitChunkSeed((long)(j + areaX), (long)(i + areaY));
					int value = input[j + 1 + (i + 1) * width];
					bool nearOcean = IsOcean(input[j + 1 + i * width]) || IsOcean(input[j + 2 + (i + 1) * width]) ||
					                 IsOcean(input[j + (i + 1) * width]) || IsOcean(input[j + 1 + (i + 2) * width]);

					if (!nearOcean || IsOcean(value) || value == River || value == Swamp)
					{
						array[j + i * areaWidth] = value;
					}
					else if (value == 3 || value == 34 || value == 20)
					{
						array[j + i * areaWidth] = StoneBeach;
					}
					else if (value == 12 || value == 13 || value == 30 || value == 31)
					{
						array[j + i * areaWidth] = ColdBeach;
					}
					else
					{
						array[j + i * areaWidth] = Beach;
					}
				}
			}
			return array;
		}

		private static bool IsOcean(int value)
		{
			return value == Ocean || value == DeepOcean;
		}
	}
}
