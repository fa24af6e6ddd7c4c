/*
 * Runs one of three passes over the parent's class values, chosen by the mode given at
 * construction; InitAllBiomeGenerators stacks them as CoolWarm, then HeatIce, then Special. The
 * first two change a centre value from its four orthogonal neighbours in a widened parent area,
 * and the third tags random nonzero cells in bits 8 to 11.
 */
using Planet.Service.Singleplayer.ChunkContent.Layer;

namespace Planet.Service.SinglePlayer.ChunkContent.Layer
{
	public class GenLayerEdge : GenLayer
	{
		public GenLayerEdge(long seed, GenLayer parent, Mode edgeMode) : base(seed)
		{
			Parent = parent;
			this._mode = edgeMode;
		}

		public override int[] GetInts(int areaX, int areaY, int areaWidth, int areaHeight)
		{
			// An unlisted Mode value falls through to CoolWarm.
			switch (this._mode)
			{
			case Mode.HeatIce:
				return this.GetIntsHeatIce(areaX, areaY, areaWidth, areaHeight);
			case Mode.Special:
				return this.GetIntsSpecial(areaX, areaY, areaWidth, areaHeight);
			case Mode.CoolWarm:
			default:
				return this.GetIntsCoolWarm(areaX, areaY, areaWidth, areaHeight);
			}
		}

		private int[] GetIntsCoolWarm(int areaX, int areaY, int areaWidth, int areaHeight)
		{
			int dX = areaX - 1;
			int dZ = areaY - 1;
			int x = 1 + areaWidth + 1;
			int y = 1 + areaHeight + 1;
			int[] ints = Parent.GetInts(dX, dZ, x, y);
			int[] array = new int[areaWidth * areaHeight];
			for (int i = 0; i < areaHeight; i++)
			{
				for (int j = 0; j < areaWidth; j++)
				{
					InitChunkSeed((long)(j + areaX), (long)(i + areaY));
					int num = ints[j + 1 + (i + 1) * x];
					// A 1 touching a 3 or 4 orthogonally becomes 2; this pass sets the chunk seed
					// but draws nothing.
					if (num == 1)
					{
						int num2 = ints[j + 1 + (i + 1 - 1) * x];
						int num3 = ints[j + 1 + 1 + (i + 1) * x];
						int num4 = ints[j + 1 - 1 + (i + 1) * x];
						int num5 = ints[j + 1 + (i + 1 + 1) * x];
						bool flag = num2 == 3 || num3 == 3 || num4 == 3 || num5 == 3;
						bool flag2 = num2 == 4 || num3 == 4 || num4 == 4 || num5 == 4;
						if (flag || flag2)
						{
							num = 2;
						}
					}
					array[j + i * areaWidth] = num;
				}
			}
			return array;
		}

		private int[] GetIntsHeatIce(int areaX, int areaY, int areaWidth, int areaHeight)
		{
			int dX = areaX - 1;
			int dZ = areaY - 1;
			int x = 1 + areaWidth + 1;
			int y = 1 + areaHeight + 1;
			int[] ints = Parent.GetInts(dX, dZ, x, y);
			int[] array = new int[areaWidth * areaHeight];
			for (int i = 0; i < areaHeight; i++)
			{
				for (int j = 0; j < areaWidth; j++)
				{
					int num = ints[j + 1 + (i + 1) * x];
					// A 4 touching a 1 or 2 becomes 3; nothing is drawn, so no chunk seed is set.
					if (num == 4)
					{
						int num2 = ints[j + 1 + (i + 1 - 1) * x];
						int num3 = ints[j + 1 + 1 + (i + 1) * x];
						int num4 = ints[j + 1 - 1 + (i + 1) * x];
						int num5 = ints[j + 1 + (i + 1 + 1) * x];
						bool flag = num2 == 2 || num3 == 2 || num4 == 2 || num5 == 2;
						bool flag2 = num2 == 1 || num3 == 1 || num4 == 1 || num5 == 1;
						if (flag2 || flag)
						{
							num = 3;
						}
					}
					array[j + i * areaWidth] = num;
				}
			}
			return array;
		}

		private int[] GetIntsSpecial(int areaX, int areaY, int areaWidth, int areaHeight)
		{
			int[] ints = Parent.GetInts(areaX, areaY, areaWidth, areaHeight);
			int[] array = new int[areaWidth * areaHeight];
			for (int i = 0; i < areaHeight; i++)
			{
				for (int j = 0; j < areaWidth; j++)
				{
					InitChunkSeed((long)(j + areaX), (long)(i + areaY));
					int num = ints[j + i * areaWidth];
					// One nonzero cell in 13 gets 1 + NextInt(15), which is 1 to 15, shifted into
					// bits 8 to 11 (+ binds before <<, << before &); a draw of 2 turns 1 into 1 |
					// 768 = 769. For 0 cells neither draw runs.
					if (num != 0 && NextInt(13) == 0)
					{
						num |= 1 + NextInt(15) << 8 & 3840;
					}
					array[j + i * areaWidth] = num;
				}
			}
			return array;
		}

		/// <summary>
		/// Set once in the constructor; picks the pass GetInts runs.
		/// </summary>
		private readonly Mode _mode;
	}
}
