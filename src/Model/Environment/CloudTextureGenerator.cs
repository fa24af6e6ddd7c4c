/*
 * Draws a random square cloud mask. Simplex noise is sampled at a random offset and weighted by
 * squared distance from the centre. Pixels whose weighted value stays below density turn white,
 * and the rest keep the default transparent Color32.
 */
namespace Planet.Model.Environment
{
	public class CloudTextureGenerator : ICloudTextureGenerator
	{
		public CloudTextureGenerator() { }

		public UnityEngine.Texture2D GenerateTexture(int size, float density)
		{
			var texture = new UnityEngine.Texture2D(size, size);
			var pixelBuffer = new UnityEngine.Color32[size * size];

			var indent = UnityEngine.Random.Range(-10000, 10000);
			var windowCenter = size / 2;
			var windowCenterV2 = new Tools.Map.Vector2i(windowCenter, windowCenter);
			var windowR = windowCenter * windowCenter;

			for (var x = 0; x < size; x++)
			{
				var nx = x + indent;

				for (var y = 0; y < size; y++)
				{
					var ny = y + indent;

					var perlinNoise = Tools.PerlinSimplexNoise.Noise(nx / 5F, ny / 5F);

					// Make it 0 at window center
					perlinNoise = UnityEngine.MathU.Clamp01(perlinNoise * (Tools.Map.Vector2i.DistanceSquared(windowCenterV2, new Tools.Map.Vector2i(x, y)) / (float)windowR) * 2);

					// With size 64, windowR is 1024, so a pixel 32 away doubles the noise, making
					// pixels near the edges less likely to pass than pixels near the middle.
					if (perlinNoise < density)
					{
						pixelBuffer[x + y * size] = UnityEngine.Color.white;
					}
				}
			}

			texture.SetPixels32(pixelBuffer);
			texture.Apply();

			return texture;
		}
	}
}
