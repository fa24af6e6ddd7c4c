// Part of the engine stand-in: one mesh and its placement, as Mesh.CombineMeshes takes it.
namespace UnityEngine
{
	public struct CombineInstance
	{
		public Mesh mesh { get; set; }

		public Matrix4x4 transform { get; set; }
	}
}
