namespace Planet.Tools.Noise
{
	/// <summary>
	/// Sum of 3D gradient noise octaves, each with its own shuffled permutation table and random
	/// offset. Each octave halves the frequency and doubles the amplitude of the one before, so
	/// with many octaves the values reach into the thousands.
	/// </summary>
	public class NoiseGeneratorOctaves
	{
		private static readonly int[][] Gradients =
		{
			new[] {1, 1, 0}, new[] {-1, 1, 0}, new[] {1, -1, 0}, new[] {-1, -1, 0},
			new[] {1, 0, 1}, new[] {-1, 0, 1}, new[] {1, 0, -1}, new[] {-1, 0, -1},
			new[] {0, 1, 1}, new[] {0, -1, 1}, new[] {0, 1, -1}, new[] {0, -1, -1}
		};

		private readonly int[][] _permutations;
		private readonly float[][] _offsets;

		public NoiseGeneratorOctaves(System.Random random, int octavesCount)
		{
			_permutations = new int[octavesCount][];
			_offsets = new float[octavesCount][];

			for (int octave = 0; octave < octavesCount; octave++)
			{
				_offsets[octave] = new[]
				{
					(float) (random.NextDouble() * 256.0),
					(float) (random.NextDouble() * 256.0),
					(float) (random.NextDouble() * 256.0)
				};

				// The table is doubled so that an index plus one never needs a second mask.
				var permutation = new int[512];
				for (int i = 0; i < 256; i++)
				{
					permutation[i] = i;
				}

				for (int i = 0; i < 256; i++)
				{
					int j = random.Next(256 - i) + i;
					int swap = permutation[i];
					permutation[i] = permutation[j];
					permutation[j] = swap;
					permutation[i + 256] = permutation[i];
				}

				_permutations[octave] = permutation;
			}
		}

		/// <summary>
		/// A flat sizeX by sizeZ grid, sampled at height 10; entry ix * sizeZ + iz.
		/// </summary>
		public float[] GenerateNoiseOctaves(float[] buffer, int x, int z, int sizeX, int sizeZ, float scaleX, float scaleZ, float scaleY)
		{
			return GenerateNoiseOctaves(buffer, x, 10, z, sizeX, 1, sizeZ, scaleX, scaleY, scaleZ);
		}

		/// <summary>
		/// A sizeX by sizeY by sizeZ grid starting at (x, y, z), one sample every scale; entry
		/// (ix * sizeZ + iz) * sizeY + iy, so a column of y values lies together.
		/// </summary>
		public float[] GenerateNoiseOctaves(float[] buffer, int x, int y, int z, int sizeX, int sizeY, int sizeZ, float scaleX, float scaleY, float scaleZ)
		{
			int length = sizeX * sizeY * sizeZ;

			if (buffer == null || buffer.Length < length)
			{
				buffer = new float[length];
			}
			else
			{
				for (int i = 0; i < buffer.Length; i++)
				{
					buffer[i] = 0f;
				}
			}

			float frequency = 1f;

			for (int octave = 0; octave < _permutations.Length; octave++)
			{
				int index = 0;

				for (int ix = 0; ix < sizeX; ix++)
				{
					float sampleX = (x + ix) * scaleX * frequency + _offsets[octave][0];

					for (int iz = 0; iz < sizeZ; iz++)
					{
						float sampleZ = (z + iz) * scaleZ * frequency + _offsets[octave][2];

						for (int iy = 0; iy < sizeY; iy++)
						{
							float sampleY = (y + iy) * scaleY * frequency + _offsets[octave][1];
							buffer[index++] += Noise(_permutations[octave], sampleX, sampleY, sampleZ) / frequency;
						}
					}
				}

				frequency /= 2f;
			}

			return buffer;
		}

		private static float Noise(int[] permutation, float x, float y, float z)
		{
			int cellX = Floor(x);
			int cellY = Floor(y);
			int cellZ = Floor(z);
			float fx = x - cellX;
			float fy = y - cellY;
			float fz = z - cellZ;
			cellX &= 255;
			cellY &= 255;
			cellZ &= 255;

			float u = Fade(fx);
			float v = Fade(fy);
			float w = Fade(fz);

			int a = permutation[cellX] + cellY;
			int aa = permutation[a] + cellZ;
			int ab = permutation[a + 1] + cellZ;
			int b = permutation[cellX + 1] + cellY;
			int ba = permutation[b] + cellZ;
			int bb = permutation[b + 1] + cellZ;

			float x1 = Lerp(u, Grad(permutation[aa], fx, fy, fz), Grad(permutation[ba], fx - 1, fy, fz));
			float x2 = Lerp(u, Grad(permutation[ab], fx, fy - 1, fz), Grad(permutation[bb], fx - 1, fy - 1, fz));
			float x3 = Lerp(u, Grad(permutation[aa + 1], fx, fy, fz - 1), Grad(permutation[ba + 1], fx - 1, fy, fz - 1));
			float x4 = Lerp(u, Grad(permutation[ab + 1], fx, fy - 1, fz - 1), Grad(permutation[bb + 1], fx - 1, fy - 1, fz - 1));

			return Lerp(w, Lerp(v, x1, x2), Lerp(v, x3, x4));
		}

		private static int Floor(float value)
		{
			int truncated = (int) value;
			return value < truncated ? truncated - 1 : truncated;
		}

		private static float Fade(float t)
		{
			return t * t * t * (t * (t * 6f - 15f) + 10f);
		}

		private static float Lerp(float t, float a, float b)
		{
			return a + t * (b - a);
		}

		private static float Grad(int hash, float x, float y, float z)
		{
			int[] gradient = Gradients[hash % 12];
			return gradient[0] * x + gradient[1] * y + gradient[2] * z;
		}
	}
}
