// Part of the engine stand-in (UnityEngine): a running coroutine (a stack of enumerators stepped by the frame loop).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator> ();
		internal bool m_Done;
		// What it waits for: the next frame (m_ResumeFrame), a time, the end of the frame or another operation.
		internal int m_ResumeFrame;
		internal float m_ResumeTime = -1f;
		internal bool m_RealTime;
		internal bool m_EndOfFrame;
		internal Coroutine m_WaitCoroutine;
		internal AsyncOperation m_WaitOperation;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Stack.Push (routine);
		}
	}
}
