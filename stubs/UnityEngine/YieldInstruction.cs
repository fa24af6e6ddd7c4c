// Part of the engine stand-in (UnityEngine): base of what a coroutine can wait for.
namespace UnityEngine {
	public class YieldInstruction {
	}
}
