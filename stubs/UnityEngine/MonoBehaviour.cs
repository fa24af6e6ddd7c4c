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

		public void StopCoroutine (IEnumerator routine) { EngineLoop.StopCoroutines (this, routine, null); }
		public void StopCoroutine (Coroutine routine) { EngineLoop.StopCoroutines (this, null, routine); }
		public void StopAllCoroutines () { EngineLoop.StopAllCoroutines (this); }

		public void Invoke (string methodName, float time) { EngineLoop.AddInvoke (this, methodName, time, -1f); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { EngineLoop.AddInvoke (this, methodName, time, repeatRate); }
		public void CancelInvoke () { EngineLoop.CancelInvoke (this, null); }
		public void CancelInvoke (string methodName) { EngineLoop.CancelInvoke (this, methodName); }
	}
}
