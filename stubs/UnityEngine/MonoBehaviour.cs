// Part of the engine stand-in (UnityEngine): base of the game's scripts (messages, coroutines, Invoke).
using System.Collections;
using UnityEngine.Internal;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool m_Awoken;
		internal bool m_Started;

		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return EngineLoop.StartCoroutine (this, routine, null);
		}

		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }

		public Coroutine StartCoroutine (string methodName, object value)
		{
			IEnumerator routine = Messages.Call (this, methodName, value) as IEnumerator;
			if (routine == null)
				return null;
			return EngineLoop.StartCoroutine (this, routine, methodName);
		}

		public void StopCoroutine (IEnumerator routine) { EngineLoop.StopCoroutines (this, routine, null, null); }
		public void StopCoroutine (Coroutine routine) { EngineLoop.StopCoroutines (this, null, routine, null); }
		public void StopCoroutine (string methodName) { EngineLoop.StopCoroutines (this, null, null, methodName); }
		public void StopAllCoroutines () { EngineLoop.StopAllCoroutines (this); }

		public void Invoke (string methodName, float time) { EngineLoop.AddInvoke (this, methodName, time, -1f); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { EngineLoop.AddInvoke (this, methodName, time, repeatRate); }
		public void CancelInvoke () { EngineLoop.CancelInvoke (this, null); }
		public void CancelInvoke (string methodName) { EngineLoop.CancelInvoke (this, methodName); }
		public bool IsInvoking () { return EngineLoop.IsInvoking (this, null); }
		public bool IsInvoking (string methodName) { return EngineLoop.IsInvoking (this, methodName); }

		public static void print (object message) { Debug.Log (message); }
	}
}
