// Part of the engine stand-in (UnityEngine): whether SendMessage requires a receiver.
namespace UnityEngine {
	public enum SendMessageOptions {
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
