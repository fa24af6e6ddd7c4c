// Part of the engine stand-in: the view frustum of a camera as six planes, and the box-in-frustum test.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class GeometryUtility
	{
		// Plane keeps its normal and distance to itself, so each array of frustum planes carries them beside it.
		private static readonly ConditionalWeakTable<Plane[], Frustum> Frustums = new ConditionalWeakTable<Plane[], Frustum>();

		// The planes face inwards, in the order left, right, bottom, top, near, far.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			var t = camera.transform;
			var position = t.position;
			var forward = t.forward;
			var up = t.up;
			var right = t.right;
			var normals = new Vector3[6];
			var points = new Vector3[6];
			if (camera.orthographic)
			{
				var halfHeight = camera.orthographicSize;
				var halfWidth = halfHeight * camera.aspect;
				normals[0] = right;
				points[0] = position - right * halfWidth;
				normals[1] = -right;
				points[1] = position + right * halfWidth;
				normals[2] = up;
				points[2] = position - up * halfHeight;
				normals[3] = -up;
				points[3] = position + up * halfHeight;
			}
			else
			{
				var tanHalfHeight = (float)Math.Tan(camera.fieldOfView * 0.5f * Math.PI / 180.0);
				var tanHalfWidth = tanHalfHeight * camera.aspect;
				normals[0] = Vector3.Cross(up, forward - right * tanHalfWidth);
				normals[1] = Vector3.Cross(forward + right * tanHalfWidth, up);
				normals[2] = Vector3.Cross(forward - up * tanHalfHeight, right);
				normals[3] = Vector3.Cross(right, forward + up * tanHalfHeight);
				for (var i = 0; i < 4; i++)
				{
					points[i] = position;
				}
			}
			normals[4] = forward;
			points[4] = position + forward * camera.nearClipPlane;
			normals[5] = -forward;
			points[5] = position + forward * camera.farClipPlane;

			var planes = new Plane[6];
			var frustum = new Frustum { Normals = new Vector3[6], Distances = new float[6] };
			for (var i = 0; i < 6; i++)
			{
				planes[i] = new Plane(normals[i], points[i]);
				frustum.Normals[i] = normals[i].normalized;
				frustum.Distances[i] = -Vector3.Dot(frustum.Normals[i], points[i]);
			}
			Frustums.Add(planes, frustum);
			return planes;
		}

		// True unless the box lies wholly behind one of the planes.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Frustum frustum;
			if (!Frustums.TryGetValue(planes, out frustum))
			{
				throw new ArgumentException("Only planes from CalculateFrustumPlanes can be tested");
			}
			var center = bounds.center;
			var extents = bounds.extents;
			for (var i = 0; i < frustum.Normals.Length; i++)
			{
				var normal = frustum.Normals[i];
				var reach = Math.Abs(normal.x) * extents.x + Math.Abs(normal.y) * extents.y + Math.Abs(normal.z) * extents.z;
				if (Vector3.Dot(normal, center) + frustum.Distances[i] + reach < 0f)
				{
					return false;
				}
			}
			return true;
		}

		private sealed class Frustum
		{
			public Vector3[] Normals;
			public float[] Distances;
		}
	}
}
