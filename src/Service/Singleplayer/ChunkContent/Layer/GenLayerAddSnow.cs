/*
 * Replaces each nonzero parent cell with a random class value and keeps 0 cells as 0; only the
 * centre of the widened parent area is read.
 */
using Planet.Service.Singleplayer.ChunkContent.Layer;

namespace Planet.Service.SinglePlayer.ChunkContent.Layer
{
	public class GenLayerAddSnow : GenLayer
	{
		public GenLayerAddSnow(long seed, GenLayer parent) : base(seed)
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
					int num = input[j + 1 + (i + 1) * x];
					InitChunkSeed((long)(j + areaX), (long)(i + areaY));
					if (num == 0)
					{
						array[j + i * areaWidth] = 0;
					}
					else
					{
						// Draw 0 gives 4, 1 gives 3, 2 to 5 give 1, so the weights are 1/6, 1/6
						// and 4/6.
						int num2 = NextInt(6);
						if (num2 == 0)
						{
							num2 = 4;
						}
						else if (num2 <= 1)
						{
							num2 = 3;
						}
						else
						{
							num2 = 1;
						}
						array[j + i * areaWidth] = num2;
					}
				}
			}
			return array;
		}
	}
}
