// Part of the engine stand-in: where a ray met a collider.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }

		public float distance { get; internal set; }
	}
}
