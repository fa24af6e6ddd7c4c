/*
 * Root layer with no parent: each cell is 1 with chance 1/10 and 0 otherwise, drawn from its own
 * coordinates.
 */
namespace Planet.Service.Singleplayer.ChunkContent.Layer
{
	public class GenLayerIsland : GenLayer
	{
		public GenLayerIsland(long seed) : base(seed)
		{
		}

		public override int[] GetInts(int areaX, int areaY, int areaWidth, int areaHeight)
		{
			int[] array = new int[areaWidth * areaHeight];
			for (int i = 0; i < areaHeight; i++)
			{
				for (int j = 0; j < areaWidth; j++)
				{
					InitChunkSeed((long)(areaX + j), (long)(areaY + i));
					array[j + i * areaWidth] = ((this.NextInt(10) == 0) ? 1 : 0);
				}
			}
			// If the area holds cell (0, 0), that cell is forced to 1; areaX = -2, areaY = -1,
			// width 5 writes index 2 + 1 * 5 = 7.
			if (areaX > -areaWidth && areaX <= 0 && areaY > -areaHeight && areaY <= 0)
			{
				array[-areaX + -areaY * areaWidth] = 1;
			}
			return array;
		}
	}
}
