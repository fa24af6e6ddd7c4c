/*
 * Serves a GenLayer area at four times its parent's resolution. GetInts asks the parent for a
 * quarter-scale area with one cell of margin, fills a zoomed grid one parent cell at a time, and
 * copies the requested area out of that grid at the right offset.
 */
namespace Planet.Service.Singleplayer.ChunkContent.Layer
{
	/// <summary>
	/// Scales its parent up four times with rounded, uneven borders: each parent cell's corner
	/// gets a point moved at random within the cell, and every output cell takes the value of the
	/// nearest of the four points around it.
	/// </summary>
	public class GenLayerVoronoiZoom : GenLayer
	{
		private const int Scale = 4;
		private const double Jitter = 3.6;

		public GenLayerVoronoiZoom(long seed, GenLayer parent) : base(seed)
		{
			Parent = parent;
		}

		public override int[] GetInts(int areaX, int areaY, int areaWidth, int areaHeight)
		{
			// The right shift floors toward negative infinity, so an areaX of -3 maps to parent
			// cell -1.
			int parentX = areaX >> 2;
			int parentZ = areaY >> 2;
			// The added 2 covers a partial first cell and the right-hand neighbour the last cell
			// needs. For example, a width of 16 asks for 6 parent columns and builds a zoomed grid
			// 20 wide.
			int parentWidth = (areaWidth >> 2) + 2;
			int parentHeight = (areaHeight >> 2) + 2;
			int[] input = Parent.GetInts(parentX, parentZ, parentWidth, parentHeight);

			int zoomedWidth = (parentWidth - 1) * Scale;
			int zoomedHeight = (parentHeight - 1) * Scale;
			int[] zoomed = new int[zoomedWidth * zoomedHeight];

			for (int i = 0; i < parentHeight - 1; i++)
			{
				for (int j = 0; j < parentWidth - 1; j++)
				{
					double[] pointX = new double[4];
					double[] pointZ = new double[4];
					for (int corner = 0; corner < 4; corner++)
					{
						int cornerX = corner & 1;
						int cornerZ = corner >> 1;
						// Each corner's point is seeded from the corner's position, so a corner
						// shared by two neighbouring cells is seeded the same way in both.
						InitChunkSeed((long)((j + parentX + cornerX) << 2), (long)((i + parentZ + cornerZ) << 2));
						// NextInt(1024) / 1024 - 0.5 lies in [-0.5, 0.5), and multiplying by 3.6
						// moves the point up to 1.8 cells off its corner at 0 or 4.
						pointX[corner] = (NextInt(1024) / 1024.0 - 0.5) * Jitter + cornerX * Scale;
						pointZ[corner] = (NextInt(1024) / 1024.0 - 0.5) * Jitter + cornerZ * Scale;
					}

					int[] values =
					{
						input[j + i * parentWidth],
						input[j + 1 + i * parentWidth],
						input[j + (i + 1) * parentWidth],
						input[j + 1 + (i + 1) * parentWidth]
					};

					for (int z = 0; z < Scale; z++)
					{
						for (int x = 0; x < Scale; x++)
						{
							int nearest = 0;
							double best = double.MaxValue;
							for (int corner = 0; corner < 4; corner++)
							{
								double dx = x - pointX[corner];
								double dz = z - pointZ[corner];
								double distance = dx * dx + dz * dz;
								// Because the comparison is strict, a tie goes to the
								// lower-numbered corner.
								if (distance < best)
								{
									best = distance;
									nearest = corner;
								}
							}
							zoomed[j * Scale + x + (i * Scale + z) * zoomedWidth] = values[nearest];
						}
					}
				}
			}

			int[] array = new int[areaWidth * areaHeight];
			// Masking with 3 gives the area's position inside its first parent cell, and this also
			// holds for negative coordinates. For example, an areaX of -3 gives an offset of 1
			// inside parent cell -1.
			int offsetX = areaX & (Scale - 1);
			int offsetZ = areaY & (Scale - 1);
			for (int i = 0; i < areaHeight; i++)
			{
				System.Array.Copy(zoomed, (i + offsetZ) * zoomedWidth + offsetX, array, i * areaWidth, areaWidth);
			}
			return array;
		}
	}
}
