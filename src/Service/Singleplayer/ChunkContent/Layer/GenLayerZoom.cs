namespace Planet.Service.Singleplayer.ChunkContent.Layer
{
	/// <summary>
	/// Doubles the resolution of its parent. Each parent cell becomes a 2x2 block: the top-left
	/// keeps the cell, the two edge cells take the cell or its neighbour along that edge at random,
	/// and the far corner takes the value most of the four around it share.
	/// </summary>
	public class GenLayerZoom : GenLayer
	{
		public GenLayerZoom(long seed, GenLayer parent) : base(seed)
		{
			Parent = parent;
		}

		public override int[] GetInts(int areaX, int areaY, int areaWidth, int areaHeight)
		{
			int parentX = areaX >> 1;
			int parentZ = areaY >> 1;
			int parentWidth = (areaWidth >> 1) + 2;
			int parentHeight = (areaHeight >> 1) + 2;
			int[] input = Parent.GetInts(parentX, parentZ, parentWidth, parentHeight);

			// The zoomed grid covers the parent area less its last row and column, at twice the
			// size; the asked area is cut out of it afterwards.
			int zoomedWidth = (parentWidth - 1) << 1;
			int zoomedHeight = (parentHeight - 1) << 1;
			int[] zoomed = new int[zoomedWidth * zoomedHeight];

			for (int i = 0; i < parentHeight - 1; i++)
			{
				int topLeft = input[i * parentWidth];
				int bottomLeft = input[(i + 1) * parentWidth];
				for (int j = 0; j < parentWidth - 1; j++)
				{
					InitChunkSeed((long)((j + parentX) << 1), (long)((i + parentZ) << 1));
					int topRight = input[j + 1 + i * parentWidth];
					int bottomRight = input[j + 1 + (i + 1) * parentWidth];
					int index = (j << 1) + (i << 1) * zoomedWidth;

					zoomed[index] = topLeft;
					zoomed[index + zoomedWidth] = SelectRandom(new[] { topLeft, bottomLeft });
					zoomed[index + 1] = SelectRandom(new[] { topLeft, topRight });
					zoomed[index + 1 + zoomedWidth] = SelectModeOrRandom(topLeft, topRight, bottomLeft, bottomRight);

					topLeft = topRight;
					bottomLeft = bottomRight;
				}
			}

			int[] array = new int[areaWidth * areaHeight];
			int offsetX = areaX & 1;
			int offsetZ = areaY & 1;
			for (int i = 0; i < areaHeight; i++)
			{
				System.Array.Copy(zoomed, (i + offsetZ) * zoomedWidth + offsetX, array, i * areaWidth, areaWidth);
			}
			return array;
		}

		/// <summary>
		/// Wraps the parent in count zoom layers, seeded seed, seed + 1, and so on; a count of 0
		/// returns the parent itself.
		/// </summary>
		public static GenLayer Magnify(long seed, GenLayer parent, int count)
		{
			GenLayer layer = parent;
			for (int i = 0; i < count; i++)
			{
				layer = new GenLayerZoom(seed + i, layer);
			}
			return layer;
		}
	}
}
