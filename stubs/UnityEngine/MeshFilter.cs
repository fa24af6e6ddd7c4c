// Part of the engine stand-in: the component that holds the mesh a MeshRenderer shows.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		private Mesh _sharedMesh;
		// A copy made by Instantiate shares the asset, so it does not own it.
		[System.NonSerialized]
		private bool _ownsMesh;

		public Mesh sharedMesh
		{
			get { return _sharedMesh; }
			set
			{
				_sharedMesh = value;
				_ownsMesh = false;
			}
		}

		// The first read gives this filter its own copy of the shared mesh (or a new empty mesh), as the engine does.
		public Mesh mesh
		{
			get
			{
				if (_sharedMesh == null)
				{
					_sharedMesh = new Mesh();
					_ownsMesh = true;
				}
				else if (!_ownsMesh)
				{
					_sharedMesh = _sharedMesh.Copy();
					_sharedMesh.name += " Instance";
					_ownsMesh = true;
				}
				return _sharedMesh;
			}
			set
			{
				_sharedMesh = value;
				_ownsMesh = true;
			}
		}
	}
}
