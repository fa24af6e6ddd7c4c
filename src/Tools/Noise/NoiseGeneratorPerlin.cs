using Planet.Service.Singleplayer.ChunkContent;

namespace Planet.Tools.Noise
{
	/// <summary>
	/// Sum of 2D simplex noise octaves. Each octave halves the frequency and doubles the
	/// amplitude of the one before, so the first octave gives the fine detail and the last the
	/// broad shape.
	/// </summary>
	public class NoiseGeneratorPerlin
	{
		private readonly NoiseGeneratorSimplex[] _octaves;

		public NoiseGeneratorPerlin(System.Random random, int octavesCount)
		{
			_octaves = new NoiseGeneratorSimplex[octavesCount];

			for (int i = 0; i < octavesCount; i++)
			{
				_octaves[i] = new NoiseGeneratorSimplex(random);
			}
		}

		/// <summary>
		/// The noise at one point.
		/// </summary>
		public float func_151601_a(float x, float z)
		{
			float result = 0f;
			float frequency = 1f;

			for (int i = 0; i < _octaves.Length; i++)
			{
				result += _octaves[i].func_151605_a(x * frequency, z * frequency) / frequency;
				frequency /= 2f;
			}

			return result;
		}

		/// <summary>
		/// The noise of a sizeX by sizeZ grid starting at (x, z), one sample every scale, written
		/// to the buffer (a new one when it is missing or too small) row after row.
		/// </summary>
		public float[] func_151599_a(float[] buffer, float x, float z, int sizeX, int sizeZ, float scaleX, float scaleZ, float amplitude)
		{
			if (buffer == null || buffer.Length < sizeX * sizeZ)
			{
				buffer = new float[sizeX * sizeZ];
			}
			else
			{
				for (int i = 0; i < buffer.Length; i++)
				{
					buffer[i] = 0f;
				}
			}

			float frequency = 1f;

			for (int i = 0; i < _octaves.Length; i++)
			{
				_octaves[i].func_151606_a(buffer, x, z, sizeX, sizeZ, scaleX * frequency, scaleZ * frequency, amplitude / frequency);
				frequency /= 2f;
			}

			return buffer;
		}
	}
}
