// Part of the engine stand-in (UnityEngine): base of every engine object; a destroyed object equals null.
using System;
using UnityEngine.Internal;

namespace UnityEngine {
	public class Object {
		static int s_NextInstanceID;
		readonly int m_InstanceID;
		string m_Name = "";
		internal bool m_Destroyed;

		public Object ()
		{
			m_InstanceID = System.Threading.Interlocked.Increment (ref s_NextInstanceID);
		}

		public string name {
			get {
				Component c = this as Component;
				if (c != null)
					return c.gameObject.name;
				return m_Name;
			}
			set {
				Component c = this as Component;
				if (c != null)
					c.gameObject.name = value;
				else
					m_Name = value;
			}
		}

		public override int GetHashCode () { return m_InstanceID; }

		public override bool Equals (object other)
		{
			Object o = other as Object;
			if (o == null && other != null)
				return false;
			return CompareBaseObjects (this, o);
		}

		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }

		static bool CompareBaseObjects (Object lhs, Object rhs)
		{
			bool lhsNull = (object)lhs == null || lhs.m_Destroyed;
			bool rhsNull = (object)rhs == null || rhs.m_Destroyed;
			if (lhsNull || rhsNull)
				return lhsNull && rhsNull;
			return ReferenceEquals (lhs, rhs);
		}

		public static bool operator == (Object x, Object y) { return CompareBaseObjects (x, y); }
		public static bool operator != (Object x, Object y) { return !CompareBaseObjects (x, y); }
		public static implicit operator bool (Object exists) { return !CompareBaseObjects (exists, null); }

		public static Object Instantiate (Object original)
		{
			return Cloner.Clone (original, null, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone (original, null, true, position, rotation);
		}

		public static Object Instantiate (Object original, Transform parent)
		{
			return Cloner.Clone (original, parent, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			return (T)Cloner.Clone (original, null, false, Vector3.zero, Quaternion.identity);
		}

		public static void Destroy (Object obj) { Destroy (obj, 0f); }

		public static void Destroy (Object obj, float t)
		{
			if ((object)obj == null)
				return;
			EngineLoop.ScheduleDestroy (obj, t);
		}

		public static void DestroyObject (Object obj) { Destroy (obj, 0f); }

		public static void DontDestroyOnLoad (Object target)
		{
			// One scene is ever loaded here: nothing is unloaded, so every object already survives.
		}

		public static Object FindObjectOfType (Type type)
		{
			foreach (Object o in EngineLoop.FindLiveObjects (type))
				return o;
			return null;
		}

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }
	}
}
