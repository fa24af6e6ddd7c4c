// Part of the engine stand-in (UnityEngine): a wait that lasts while keepWaiting is true (checked each frame).
using System.Collections;

namespace UnityEngine {
	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext () { return keepWaiting; }

		public virtual void Reset () { }
	}
}
