// Part of the engine stand-in (UnityEngine): stages of a finger on the screen.
namespace UnityEngine {
	public enum TouchPhase {
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}
}
