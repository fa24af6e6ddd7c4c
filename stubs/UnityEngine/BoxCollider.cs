// Part of the engine stand-in: a box-shaped collider (centre and size in the object's own space).
using System;

namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;

		// Slab test in the object's space (the ray is carried there whole), so a moved, turned or scaled object takes its box along.
		internal override bool IntersectRay(Ray ray, out float distance, out Vector3 point)
		{
			distance = 0f;
			point = Vector3.zero;
			var origin = transform.InverseTransformPoint(ray.origin);
			var direction = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
			var min = center - size * 0.5f;
			var max = center + size * 0.5f;

			var near = float.NegativeInfinity;
			var far = float.PositiveInfinity;
			for (var axis = 0; axis < 3; axis++)
			{
				var o = Axis(origin, axis);
				var d = Axis(direction, axis);
				if (Math.Abs(d) < 1e-12f)
				{
					if (o < Axis(min, axis) || o > Axis(max, axis))
					{
						return false;
					}
					continue;
				}
				var t1 = (Axis(min, axis) - o) / d;
				var t2 = (Axis(max, axis) - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (far < Math.Max(near, 0f))
			{
				return false;
			}
			var t = Math.Max(near, 0f);
			point = transform.TransformPoint(origin + direction * t);
			distance = Vector3.Distance(ray.origin, point);
			return true;
		}

		private static float Axis(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		}
	}
}
