// Part of the engine stand-in: the scene's fog and sky settings, held for whoever reads them.
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static bool fog { get; set; }

		public static float fogStartDistance { get; set; }

		public static float fogEndDistance { get; set; } = 300f;

		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);

		public static Material skybox { get; set; }
	}
}
