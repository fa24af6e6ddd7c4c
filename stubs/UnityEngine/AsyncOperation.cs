// Part of the engine stand-in (UnityEngine): an engine operation a coroutine can wait for; here each one is done at once.
namespace UnityEngine {
	public class AsyncOperation : YieldInstruction {
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
	}
}
