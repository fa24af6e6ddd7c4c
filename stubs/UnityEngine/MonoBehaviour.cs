// Part of the engine stand-in (UnityEngine): base of the game's scripts (messages, coroutines, Invoke).
using System.Collections;
using UnityEngine.Internal;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool m_Awoken;
		internal bool m_Started;
		// The frame in which it was last enabled: its Update, FixedUpdate and LateUpdate start in the next one.
		internal int m_EnabledFrame = -1;

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return EngineLoop.StartCoroutine (this, routine);
		}

		public void Invoke (string methodName, float time) { EngineLoop.AddInvoke (this, methodName, time); }
	}
}
