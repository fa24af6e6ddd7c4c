// Part of the engine stand-in (UnityEngine): a part attached to a GameObject.
using System;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject m_GameObject;

		/// <summary>
		/// After Destroy this still returns the former GameObject, since the link is never cleared,
		/// whereas Unity throws MissingReferenceException when a destroyed component is used this
		/// way.
		/// </summary>
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }

		public string tag {
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public bool CompareTag (string tag) { return m_GameObject.CompareTag (tag); }

		public Component GetComponent (Type type) { return m_GameObject.GetComponent (type); }
		public T GetComponent<T> () { return m_GameObject.GetComponent<T> (); }
		public T[] GetComponents<T> () { return m_GameObject.GetComponents<T> (); }
		public T GetComponentInChildren<T> () { return m_GameObject.GetComponentInChildren<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive) { return m_GameObject.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> () { return m_GameObject.GetComponentsInChildren<T> (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return m_GameObject.GetComponentsInChildren<T> (includeInactive); }
		public T GetComponentInParent<T> () { return m_GameObject.GetComponentInParent<T> (); }

		public void SendMessage (string methodName) { m_GameObject.SendMessage (methodName); }
		public void SendMessage (string methodName, object value) { m_GameObject.SendMessage (methodName, value); }
		public void SendMessage (string methodName, SendMessageOptions options) { m_GameObject.SendMessage (methodName, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage (methodName, value, options); }
	}
}
