// Part of the engine stand-in (UnityEngine): a coroutine waits for the next physics step (the next frame here).
namespace UnityEngine {
	public sealed class WaitForFixedUpdate : YieldInstruction {
	}
}
