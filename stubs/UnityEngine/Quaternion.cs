// Part of the engine stand-in (UnityEngine): rotation quaternion (Euler angles in degrees, Z-X-Y order).
using System;

namespace UnityEngine {
	/// <summary>
	/// Rotation math for unit quaternions, done in managed code. Euler multiplies three AngleAxis
	/// turns together, and eulerAngles reads the angles back through ToEuler, each wrapped into 0
	/// up to 360 degrees. LookRotation builds right, up and forward axes and turns them into a
	/// quaternion with FromAxes, falling back to FromToRotation when up is parallel to forward.
	/// Slerp switches to a normalized Lerp once the dot product of the two exceeds 0.9995, and
	/// RotateTowards takes its step size from Angle. == tests the dot product against 0.999999,
	/// while Equals compares the fields exactly.
	/// </summary>
	public struct Quaternion : IEquatable<Quaternion> {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion (0f, 0f, 0f, 1f); } }

		public Vector3 eulerAngles {
			get { return ToEuler (this); }
			set { this = Euler (value); }
		}

		public Quaternion normalized {
			get {
				float m = (float)Math.Sqrt (x * x + y * y + z * z + w * w);
				return m < Mathf.Epsilon ? identity : new Quaternion (x / m, y / m, z / m, w / m);
			}
		}

		public static Quaternion Euler (float x, float y, float z)
		{
			// Rotates about Z, then X, then Y (all about the fixed axes): q = qy * qx * qz.
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}

		public static Quaternion Euler (Vector3 euler) { return Euler (euler.x, euler.y, euler.z); }

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			if (n.sqrMagnitude < Mathf.Epsilon)
				return identity;
			double half = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin (half);
			return new Quaternion (n.x * s, n.y * s, n.z * s, (float)Math.Cos (half));
		}

		public void SetLookRotation (Vector3 view) { this = LookRotation (view); }

		public static Quaternion LookRotation (Vector3 forward) { return LookRotation (forward, Vector3.up); }

		public static Quaternion LookRotation (Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude < Mathf.Epsilon)
				return identity;
			Vector3 r = Vector3.Cross (upwards, f).normalized;
			if (r.sqrMagnitude < Mathf.Epsilon)
				return FromToRotation (Vector3.forward, f);
			Vector3 u = Vector3.Cross (f, r);
			return FromAxes (r, u, f);
		}

		// The quaternion of the rotation matrix whose columns are right, up and forward.
		internal static Quaternion FromAxes (Vector3 r, Vector3 u, Vector3 f)
		{
			float m00 = r.x, m01 = u.x, m02 = f.x;
			float m10 = r.y, m11 = u.y, m12 = f.y;
			float m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f) {
				float s = (float)Math.Sqrt (trace + 1f) * 2f;
				q = new Quaternion ((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			} else if (m00 > m11 && m00 > m22) {
				float s = (float)Math.Sqrt (1f + m00 - m11 - m22) * 2f;
				q = new Quaternion (0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			} else if (m11 > m22) {
				float s = (float)Math.Sqrt (1f + m11 - m00 - m22) * 2f;
				q = new Quaternion ((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			} else {
				float s = (float)Math.Sqrt (1f + m22 - m00 - m11) * 2f;
				q = new Quaternion ((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return q.normalized;
		}

		public static Quaternion FromToRotation (Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 a = fromDirection.normalized, b = toDirection.normalized;
			float d = Vector3.Dot (a, b);
			if (d >= 1f - 1E-06f)
				return identity;
			if (d <= -1f + 1E-06f) {
				Vector3 axis = Vector3.Cross (Vector3.right, a);
				if (axis.sqrMagnitude < 1E-06f)
					axis = Vector3.Cross (Vector3.up, a);
				return AngleAxis (180f, axis);
			}
			Vector3 c = Vector3.Cross (a, b);
			return new Quaternion (c.x, c.y, c.z, 1f + d).normalized;
		}

		public static float Dot (Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static float Angle (Quaternion a, Quaternion b)
		{
			float d = Math.Min (Math.Abs (Dot (a, b)), 1f);
			return d > 1f - 1E-06f ? 0f : (float)Math.Acos (d) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Inverse (Quaternion rotation)
		{
			float n = Dot (rotation, rotation);
			if (n < Mathf.Epsilon)
				return identity;
			return new Quaternion (-rotation.x / n, -rotation.y / n, -rotation.z / n, rotation.w / n);
		}

		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) { return LerpUnclamped (a, b, Mathf.Clamp01 (t)); }

		public static Quaternion LerpUnclamped (Quaternion a, Quaternion b, float t)
		{
			if (Dot (a, b) < 0f)
				b = new Quaternion (-b.x, -b.y, -b.z, -b.w);
			return new Quaternion (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t).normalized;
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) { return SlerpUnclamped (a, b, Mathf.Clamp01 (t)); }

		public static Quaternion SlerpUnclamped (Quaternion a, Quaternion b, float t)
		{
			float d = Dot (a, b);
			if (d < 0f) {
				b = new Quaternion (-b.x, -b.y, -b.z, -b.w);
				d = -d;
			}
			if (d > 0.9995f)
				return LerpUnclamped (a, b, t);
			double theta = Math.Acos (d);
			double s = Math.Sin (theta);
			float wa = (float)(Math.Sin ((1 - t) * theta) / s);
			float wb = (float)(Math.Sin (t * theta) / s);
			return new Quaternion (a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb).normalized;
		}

		public static Quaternion RotateTowards (Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle (from, to);
			if (angle == 0f)
				return to;
			return SlerpUnclamped (from, to, Math.Min (1f, maxDegreesDelta / angle));
		}

		public static Quaternion operator * (Quaternion l, Quaternion r)
		{
			return new Quaternion (
				l.w * r.x + l.x * r.w + l.y * r.z - l.z * r.y,
				l.w * r.y + l.y * r.w + l.z * r.x - l.x * r.z,
				l.w * r.z + l.z * r.w + l.x * r.y - l.y * r.x,
				l.w * r.w - l.x * r.x - l.y * r.y - l.z * r.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
			float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3 (
				(1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
				(xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
				(xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
		}

		public static bool operator == (Quaternion lhs, Quaternion rhs) { return Dot (lhs, rhs) > 0.999999f; }
		public static bool operator != (Quaternion lhs, Quaternion rhs) { return !(lhs == rhs); }

		static Vector3 ToEuler (Quaternion q)
		{
			q = q.normalized;
			// Rotation matrix entries of R = Ry * Rx * Rz.
			float m02 = 2f * (q.x * q.z + q.w * q.y);
			float m10 = 2f * (q.x * q.y + q.w * q.z);
			float m11 = 1f - 2f * (q.x * q.x + q.z * q.z);
			float m12 = 2f * (q.y * q.z - q.w * q.x);
			float m22 = 1f - 2f * (q.x * q.x + q.y * q.y);
			float ex, ey, ez;
			if (Math.Abs (m12) < 0.999999f) {
				ex = (float)Math.Asin (-m12);
				ey = (float)Math.Atan2 (m02, m22);
				ez = (float)Math.Atan2 (m10, m11);
			} else {
				float m00 = 1f - 2f * (q.y * q.y + q.z * q.z);
				float m20 = 2f * (q.x * q.z - q.w * q.y);
				ex = m12 < 0f ? Mathf.PI / 2f : -Mathf.PI / 2f;
				ey = (float)Math.Atan2 (-m20, m00);
				ez = 0f;
			}
			return new Vector3 (Wrap (ex * Mathf.Rad2Deg), Wrap (ey * Mathf.Rad2Deg), Wrap (ez * Mathf.Rad2Deg));
		}

		static float Wrap (float degrees)
		{
			degrees %= 360f;
			if (degrees < 0f)
				degrees += 360f;
			return degrees >= 360f ? 0f : degrees;
		}

		public bool Equals (Quaternion other) { return x.Equals (other.x) && y.Equals (other.y) && z.Equals (other.z) && w.Equals (other.w); }
		public override bool Equals (object other) { return other is Quaternion && Equals ((Quaternion)other); }
		public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2) ^ (z.GetHashCode () >> 2) ^ (w.GetHashCode () >> 1); }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}
}
