// Part of the engine stand-in (UnityEngine): a plane (unit normal and distance from the origin).
using System;

namespace UnityEngine {
	public struct Plane {
		Vector3 m_Normal;
		float m_Distance;

		public Plane (Vector3 inNormal, Vector3 inPoint) { m_Normal = inNormal.normalized; m_Distance = -Vector3.Dot (m_Normal, inPoint); }

		// The distance along the ray to the plane; false when parallel or behind the origin.
		public bool Raycast (Ray ray, out float enter)
		{
			float a = Vector3.Dot (ray.direction, m_Normal);
			float num = -Vector3.Dot (ray.origin, m_Normal) - m_Distance;
			if (Math.Abs (a) < Mathf.Epsilon) {
				enter = 0f;
				return false;
			}
			enter = num / a;
			return enter > 0f;
		}
	}
}
