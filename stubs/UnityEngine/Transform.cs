// Part of the engine stand-in (UnityEngine): position, rotation and scale of an object, and its place in the hierarchy.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		Vector3 m_LocalPosition;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;
		Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform> ();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value.normalized; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position {
			get { return m_Parent == null ? m_LocalPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4 (m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4 (value); }
		}

		public Quaternion rotation {
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = (m_Parent == null ? value : Quaternion.Inverse (m_Parent.rotation) * value).normalized; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 localEulerAngles {
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler (value); }
		}

		public Vector3 lossyScale {
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale (m_Parent.lossyScale, m_LocalScale); }
		}



		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS (m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Transform parent {
			get { return m_Parent; }
			set { SetParent (value, true); }
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild (int index) { return m_Children[index]; }

		public void SetParent (Transform parent) { SetParent (parent, true); }

		public void SetParent (Transform parent, bool worldPositionStays)
		{
			if (m_Parent == parent)
				return;
			for (Transform t = parent; t != null; t = t.m_Parent)
				if (t == this)
					return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (m_Parent != null)
				m_Parent.m_Children.Remove (this);
			m_Parent = parent;
			if (parent != null)
				parent.m_Children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
				m_LocalScale = new Vector3 (Div (scale.x, ps.x), Div (scale.y, ps.y), Div (scale.z, ps.z));
			}
			if (wasActive != gameObject.activeInHierarchy)
				EngineLoop.ActiveChanged (gameObject, wasActive);
		}

		// Puts a fresh clone under its parent: no world-position keeping and no messages (the cloner sends them).
		internal void AttachClone (Transform parent)
		{
			m_Parent = parent;
			parent.m_Children.Add (this);
		}

		internal void DetachFromParent ()
		{
			if (m_Parent != null)
				m_Parent.m_Children.RemoveAll (c => ReferenceEquals (c, this));
			m_Parent = null;
		}

		static float Div (float a, float b) { return b == 0f ? a : a / b; }

		// Finds a child (active or not) by name, or a descendant by a path of names separated by '/'.
		// Inside a blank prefab's instance the prefab's content is not shipped: a missing child is made.
		public Transform Find (string name) { return Find (name, true); }

		// With create false a missing child is not made even inside a blank prefab (the player's lookups).
		internal Transform Find (string name, bool create)
		{
			Transform t = this;
			foreach (string part in name.Split ('/')) {
				if (part.Length == 0)
					continue;
				Transform found = null;
				foreach (Transform child in t.m_Children)
					if (child.name == part && !child.m_Destroyed) {
						found = child;
						break;
					}
				if (found == null) {
					if (!create || !t.InPlaceholder ())
						return null;
					GameObject made = new GameObject (part, t.gameObject.m_InScene);
					made.layer = t.gameObject.layer;
					made.transform.SetParent (t, false);
					found = made.transform;
				}
				t = found;
			}
			return t;
		}

		internal bool InPlaceholder ()
		{
			for (Transform p = this; p != null; p = p.m_Parent)
				if (p.gameObject.m_Placeholder)
					return true;
			return false;
		}

		public Transform FindChild (string name) { return Find (name); }

		public Vector3 TransformPoint (Vector3 position) { return localToWorldMatrix.MultiplyPoint3x4 (position); }
		public Vector3 InverseTransformPoint (Vector3 position) { return worldToLocalMatrix.MultiplyPoint3x4 (position); }
		public void Translate (Vector3 translation) { Translate (translation, Space.Self); }

		public void Translate (Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World)
				position += translation;
			else
				position += rotation * translation;
		}

		public void Rotate (Vector3 eulerAngles) { Rotate (eulerAngles, Space.Self); }

		public void Rotate (Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler (eulerAngles);
			if (relativeTo == Space.Self)
				localRotation = m_LocalRotation * q;
			else
				rotation = q * rotation;
		}

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt (Transform target) { LookAt (target.position, Vector3.up); }
		public void LookAt (Vector3 worldPosition) { LookAt (worldPosition, Vector3.up); }

		public void LookAt (Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > Mathf.Epsilon)
				rotation = Quaternion.LookRotation (d, worldUp);
		}

		/// <summary>
		/// The loop runs over a copy of the child list taken when it starts, so children added or
		/// removed during it are not seen; Unity's enumerator reads the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator () { return m_Children.ToArray ().GetEnumerator (); }
	}
}
