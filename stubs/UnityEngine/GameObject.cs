// Part of the engine stand-in (UnityEngine): a scene object holding a Transform and components.
using System;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> m_Components = new List<Component> ();
		readonly Transform m_Transform;
		bool m_ActiveSelf = true;
		// False for prefabs (Resources.Load): they are not in the scene and get no messages.
		internal readonly bool m_InScene;
		// True for a blank prefab standing in for one whose content is not shipped, and for its instances.
		internal bool m_Placeholder;
		string m_Tag = "Untagged";

		public GameObject () : this ("New Game Object") { }

		public GameObject (string name) : this (name, true) { }

		public GameObject (string name, params Type[] components) : this (name, true)
		{
			foreach (Type t in components)
				AddComponent (t);
		}

		internal GameObject (string name, bool inScene)
		{
			this.name = name;
			m_InScene = inScene;
			m_Transform = new Transform ();
			m_Transform.m_GameObject = this;
			m_Components.Add (m_Transform);
			if (inScene)
				EngineLoop.RegisterGameObject (this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept as the layer here; Unity accepts only 0 to 31 and reports an error for
		/// other values.
		/// </summary>
		public int layer { get; set; }

		public string tag {
			get { return m_Tag; }
			// Any text is taken as a tag here, whereas Unity throws for a tag that is not defined
			// in its tag list.
			set { m_Tag = value; }
		}

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool active {
			get { return m_ActiveSelf; }
			set { SetActive (value); }
		}

		public bool activeInHierarchy {
			get {
				if (!m_ActiveSelf || m_Destroyed)
					return false;
				Transform p = m_Transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive (bool value)
		{
			if (m_ActiveSelf == value)
				return;
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			EngineLoop.ActiveChanged (this, wasActive);
		}

		public bool CompareTag (string tag) { return m_Tag == tag; }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component AddComponent (Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes (typeof (RequireComponent), true))
				if (GetComponent (r.m_Type) == null)
					AddComponent (r.m_Type);
			Component c = (Component)Activator.CreateInstance (componentType, true);
			AttachComponent (c);
			EngineLoop.ComponentAdded (c);
			// A particle system comes with the renderer that draws its particles, as in the engine.
			if (c is ParticleSystem && GetComponent (typeof (Renderer)) == null)
				AddComponent (typeof (Renderer));
			return c;
		}

		internal void AttachComponent (Component c)
		{
			c.m_GameObject = this;
			m_Components.Add (c);
		}

		public Component GetComponent (Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType (c) && !c.m_Destroyed)
					return c;
			return null;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }

		public T[] GetComponents<T> ()
		{
			List<T> list = new List<T> ();
			foreach (Component c in m_Components)
				if (c is T && !c.m_Destroyed)
					list.Add ((T)(object)c);
			return list.ToArray ();
		}

		Component GetComponentInChildren (Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return null;
			Component c = GetComponent (type);
			if (c != null)
				return c;
			foreach (Transform child in m_Transform.m_Children.ToArray ()) {
				c = child.gameObject.GetComponentInChildren (type, includeInactive);
				if (c != null)
					return c;
			}
			return null;
		}

		public T GetComponentInChildren<T> () { return (T)(object)GetComponentInChildren (typeof (T), false); }

		public T GetComponentInChildren<T> (bool includeInactive) { return (T)(object)GetComponentInChildren (typeof (T), includeInactive); }

		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T> (false); }

		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			List<T> list = new List<T> ();
			CollectInChildren (list, includeInactive);
			return list.ToArray ();
		}

		void CollectInChildren<T> (List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T)
					list.Add ((T)(object)c);
			foreach (Transform child in m_Transform.m_Children.ToArray ())
				child.gameObject.CollectInChildren (list, includeInactive);
		}

		public T GetComponentInParent<T> ()
		{
			for (Transform t = m_Transform; t != null; t = t.parent) {
				if (!t.gameObject.activeInHierarchy)
					continue;
				T c = t.gameObject.GetComponent<T> ();
				if (c != null)
					return c;
			}
			return default (T);
		}

		public void SendMessage (string methodName) { SendMessage (methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { SendMessage (methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage (methodName, null, options); }

		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			if (!Messages.Send (this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		// Finds an active object by name, or by path when the name holds '/'.
		public static GameObject Find (string name)
		{
			Transform t = EngineLoop.FindByPath (name);
			return t != null ? t.gameObject : null;
		}
	}
}
