// Part of the engine stand-in (UnityEngine): axis-aligned bounding box.
using System;

namespace UnityEngine {
	public struct Bounds : IEquatable<Bounds> {
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds (Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 min { get { return m_Center - m_Extents; } set { SetMinMax (value, max); } }
		public Vector3 max { get { return m_Center + m_Extents; } set { SetMinMax (min, value); } }

		public void SetMinMax (Vector3 min, Vector3 max) { m_Extents = (max - min) * 0.5f; m_Center = min + m_Extents; }
		public void Encapsulate (Vector3 point) { SetMinMax (Vector3.Min (min, point), Vector3.Max (max, point)); }
		public bool Contains (Vector3 point)
		{
			Vector3 a = min, b = max;
			return point.x >= a.x && point.x <= b.x && point.y >= a.y && point.y <= b.y && point.z >= a.z && point.z <= b.z;
		}
		public Vector3 ClosestPoint (Vector3 point) { return Vector3.Max (min, Vector3.Min (max, point)); }

		// Slab test: the distance along the ray to the box (0 when the origin is inside).
		public bool IntersectRay (Ray ray, out float distance)
		{
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			Vector3 lo = min, hi = max;
			for (int i = 0; i < 3; i++) {
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs (d) < 1E-08f) {
					if (o < lo[i] || o > hi[i]) {
						distance = 0f;
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
				if (t1 > t2) {
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				tMin = Math.Max (tMin, t1);
				tMax = Math.Min (tMax, t2);
				if (tMin > tMax) {
					distance = 0f;
					return false;
				}
			}
			if (tMax < 0f) {
				distance = 0f;
				return false;
			}
			distance = tMin < 0f ? 0f : tMin;
			return true;
		}

		public static bool operator == (Bounds lhs, Bounds rhs) { return lhs.center == rhs.center && lhs.extents == rhs.extents; }
		public static bool operator != (Bounds lhs, Bounds rhs) { return !(lhs == rhs); }
		public bool Equals (Bounds other) { return m_Center.Equals (other.m_Center) && m_Extents.Equals (other.m_Extents); }
		public override bool Equals (object other) { return other is Bounds && Equals ((Bounds)other); }
		public override int GetHashCode () { return m_Center.GetHashCode () ^ (m_Extents.GetHashCode () << 2); }
		public override string ToString () { return string.Format ("Center: {0}, Extents: {1}", m_Center, m_Extents); }
	}
}
