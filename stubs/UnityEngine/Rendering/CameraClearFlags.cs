// Part of the engine stand-in: what a camera fills its background with before drawing.
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2
	}
}
