// Part of the engine stand-in (UnityEngine): a coroutine waits for the end of the current frame.
namespace UnityEngine {
	public sealed class WaitForEndOfFrame : YieldInstruction {
	}
}
