// Part of the engine stand-in (UnityEngine): coordinate space of Transform moves.
namespace UnityEngine {
	public enum Space {
		World = 0,
		Self = 1
	}
}
