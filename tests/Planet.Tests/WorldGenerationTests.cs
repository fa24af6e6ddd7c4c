using Planet.Tools.Noise;
using Xunit;

namespace Planet.Tests {
	public class WorldGenerationTests {
		[Fact]
		public void The_same_seed_grows_the_same_terrain_noise_and_another_seed_other_noise ()
		{
			var first = new NoiseGeneratorOctaves (new System.Random (42), 16).GenerateNoiseOctaves (null, 8, 0, -4, 5, 33, 5, 684.412f, 684.412f, 684.412f);
			var again = new NoiseGeneratorOctaves (new System.Random (42), 16).GenerateNoiseOctaves (null, 8, 0, -4, 5, 33, 5, 684.412f, 684.412f, 684.412f);
			var other = new NoiseGeneratorOctaves (new System.Random (43), 16).GenerateNoiseOctaves (null, 8, 0, -4, 5, 33, 5, 684.412f, 684.412f, 684.412f);

			// One value per point of the 5 x 33 x 5 grid the terrain generator reads.
			Assert.Equal (825, first.Length);
			Assert.Equal (first, again);
			Assert.NotEqual (first, other);

			var surface = new NoiseGeneratorPerlin (new System.Random (42), 4).func_151599_a (null, 16, 32, 16, 16, 0.0625f, 0.0625f, 1f);
			Assert.Equal (surface, new NoiseGeneratorPerlin (new System.Random (42), 4).func_151599_a (new float[256], 16, 32, 16, 16, 0.0625f, 0.0625f, 1f));
		}
	}
}
