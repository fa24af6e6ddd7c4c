// Part of the engine stand-in (UnityEngine): what a camera clears before drawing (held only).
namespace UnityEngine {
	public enum CameraClearFlags {
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}
}
