// Part of the engine stand-in: a collision shape; there is no physics world, but a ray can be tested against the shape itself.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		// True when the ray meets this enabled collider within maxDistance; hit tells where.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float distance;
			Vector3 point;
			if (!enabled || !gameObject.activeInHierarchy || !IntersectRay(ray, out distance, out point) || distance > maxDistance)
			{
				return false;
			}
			hitInfo = new RaycastHit { point = point, distance = distance };
			return true;
		}

		// A shape of no given form is met nowhere.
		internal virtual bool IntersectRay(Ray ray, out float distance, out Vector3 point)
		{
			distance = 0f;
			point = Vector3.zero;
			return false;
		}
	}
}
