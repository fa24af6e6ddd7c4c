// Part of the engine stand-in: a renderer holding its materials and visibility; it draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material[] _sharedMaterials = new Material[0];
		// A copy made by Instantiate shares the asset, so it does not own it.
		[System.NonSerialized]
		private bool _ownsMaterials;

		public bool enabled { get; set; } = true;

		public int sortingOrder { get; set; }

		public Material sharedMaterial
		{
			get
			{
				GivePlaceholderMaterial();
				return _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null;
			}
			set
			{
				SetFirst(value);
				_ownsMaterials = false;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])_sharedMaterials.Clone(); }
			set
			{
				_sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone();
				_ownsMaterials = false;
			}
		}

		// The first read gives this renderer its own copies of the shared materials, as the engine does.
		public Material material
		{
			get
			{
				MakeOwnMaterials();
				return sharedMaterial;
			}
			set
			{
				SetFirst(value);
				_ownsMaterials = true;
			}
		}

		public Material[] materials
		{
			get
			{
				MakeOwnMaterials();
				return (Material[])_sharedMaterials.Clone();
			}
			set
			{
				_sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone();
				_ownsMaterials = true;
			}
		}

		// The world box of what the renderer shows: its mesh moved by its transform, or an empty box at its position.
		public Bounds bounds
		{
			get
			{
				var mesh = RenderedMesh;
				var vertices = mesh == null ? null : mesh.SharedVertices;
				if (vertices == null || vertices.Length == 0)
				{
					return new Bounds(transform.position, Vector3.zero);
				}
				var min = transform.TransformPoint(vertices[0]);
				var max = min;
				for (var i = 1; i < vertices.Length; i++)
				{
					var point = transform.TransformPoint(vertices[i]);
					min = Vector3.Min(min, point);
					max = Vector3.Max(max, point);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		internal virtual Mesh RenderedMesh { get { return null; } }

		private void SetFirst(Material value)
		{
			if (_sharedMaterials.Length == 0)
			{
				_sharedMaterials = new Material[1];
			}
			else
			{
				_sharedMaterials = (Material[])_sharedMaterials.Clone();
			}
			_sharedMaterials[0] = value;
		}

		// A renderer of a blank prefab lacks the prefab's material, which is art not shipped: it gets a blank one.
		private void GivePlaceholderMaterial()
		{
			if (_sharedMaterials.Length == 0 && transform.InPlaceholder())
			{
				_sharedMaterials = new[] { new Material((Shader)null) };
			}
		}

		private void MakeOwnMaterials()
		{
			if (_ownsMaterials)
			{
				return;
			}
			GivePlaceholderMaterial();
			for (var i = 0; i < _sharedMaterials.Length; i++)
			{
				if (_sharedMaterials[i] != null)
				{
					_sharedMaterials[i] = new Material(_sharedMaterials[i]) { name = _sharedMaterials[i].name + " (Instance)" };
				}
			}
			_ownsMaterials = true;
		}
	}
}
