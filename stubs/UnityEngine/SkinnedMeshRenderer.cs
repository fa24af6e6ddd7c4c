// Part of the engine stand-in: the renderer of a skinned (animated) mesh; the mesh is shown unposed.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }

		internal override Mesh RenderedMesh { get { return sharedMesh; } }
	}
}
