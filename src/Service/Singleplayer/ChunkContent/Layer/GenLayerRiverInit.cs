namespace Planet.Service.Singleplayer.ChunkContent.Layer
{
	/// <summary>
	/// Seeds the river branch: ocean stays 0 and every land cell gets a random value from 2 up.
	/// Rivers later run where neighbouring values fall apart, and GenLayerHills reads the value's
	/// residue modulo 29.
	/// </summary>
	public class GenLayerRiverInit : GenLayer
	{
		private const int RiverValues = 299999;

		public GenLayerRiverInit(long seed, GenLayer parent) : base(seed)
		{
			Parent = parent;
		}

		public override int[] GetInts(int areaX, int areaY, int areaWidth, int areaHeight)
		{
			int[] input = Parent.GetInts(areaX, areaY, areaWidth, areaHeight);
			int[] array = new int[areaWidth * areaHeight];
			for (int i = 0; i < areaHeight; i++)
			{
				for (int j = 0; j < areaWidth; j++)
				{
					InitChunkSeed((long)(j + areaX), (long)(i + areaY));
					array[j + i * areaWidth] = input[j + i * areaWidth] > 0 ? NextInt(RiverValues) + 2 : 0;
				}
			}
			return array;
		}
	}
}
