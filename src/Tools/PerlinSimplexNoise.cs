using Planet.Service.Singleplayer.ChunkContent;

namespace Planet.Tools
{
	/// <summary>
	/// Two-dimensional simplex noise over one fixed permutation table, in -1..1; the same point
	/// always gives the same value.
	/// </summary>
	public static class PerlinSimplexNoise
	{
		private static readonly NoiseGeneratorSimplex Generator = new NoiseGeneratorSimplex(new System.Random(0));

		public static float Noise(float x, float y)
		{
			return Generator.func_151605_a(x, y);
		}
	}
}
