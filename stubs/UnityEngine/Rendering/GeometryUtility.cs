// Part of the engine stand-in: the view frustum of a camera as six planes, and the box-in-frustum test.
using System;

namespace UnityEngine
{
	public static class GeometryUtility
	{
		// The planes face inwards, in the order left, right, bottom, top, near, far.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			var t = camera.transform;
			var position = t.position;
			var forward = t.forward;
			var up = t.up;
			var right = t.right;
			var planes = new Plane[6];
			if (camera.orthographic)
			{
				var halfHeight = camera.orthographicSize;
				var halfWidth = halfHeight * camera.aspect;
				planes[0] = new Plane(right, position - right * halfWidth);
				planes[1] = new Plane(-right, position + right * halfWidth);
				planes[2] = new Plane(up, position - up * halfHeight);
				planes[3] = new Plane(-up, position + up * halfHeight);
			}
			else
			{
				var tanHalfHeight = (float)Math.Tan(camera.fieldOfView * 0.5f * Math.PI / 180.0);
				var tanHalfWidth = tanHalfHeight * camera.aspect;
				var left = forward - right * tanHalfWidth;
				var rightEdge = forward + right * tanHalfWidth;
				var bottom = forward - up * tanHalfHeight;
				var top = forward + up * tanHalfHeight;
				planes[0] = new Plane(Vector3.Cross(up, left), position);
				planes[1] = new Plane(Vector3.Cross(rightEdge, up), position);
				planes[2] = new Plane(Vector3.Cross(bottom, right), position);
				planes[3] = new Plane(Vector3.Cross(right, top), position);
			}
			planes[4] = new Plane(forward, position + forward * camera.nearClipPlane);
			planes[5] = new Plane(-forward, position + forward * camera.farClipPlane);
			return planes;
		}

		// True unless the box lies wholly behind one of the planes.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			var center = bounds.center;
			var extents = bounds.extents;
			foreach (var plane in planes)
			{
				var normal = plane.normal;
				var reach = Math.Abs(normal.x) * extents.x + Math.Abs(normal.y) * extents.y + Math.Abs(normal.z) * extents.z;
				if (Vector3.Dot(normal, center) + plane.distance + reach < 0f)
				{
					return false;
				}
			}
			return true;
		}
	}
}
