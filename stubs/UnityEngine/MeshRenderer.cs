// Part of the engine stand-in: the renderer of the mesh in the MeshFilter beside it.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
		internal override Mesh RenderedMesh
		{
			get
			{
				var filter = GetComponent<MeshFilter>();
				return filter == null ? null : filter.sharedMesh;
			}
		}
	}
}
