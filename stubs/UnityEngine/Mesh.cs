// Part of the engine stand-in: a mesh that keeps its vertices, triangles, uv, colours and normals; nothing is uploaded or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		private Vector3[] _vertices = new Vector3[0];
		private Vector3[] _normals = new Vector3[0];
		private Vector2[] _uv = new Vector2[0];
		private Vector2[] _uv2 = new Vector2[0];
		private Color[] _colors = new Color[0];
		private readonly List<int[]> _subMeshes = new List<int[]> { new int[0] };

		public int vertexCount { get { return _vertices.Length; } }

		// Arrays are copied both ways, as the engine does: changing a returned array does not change the mesh.
		public Vector3[] vertices
		{
			get { return (Vector3[])_vertices.Clone(); }
			// Any vertex array is taken here, and the triangles are kept even when they refer past
			// the new end. The engine instead logs an error and refuses a vertex array smaller
			// than its triangles reference.
			set { _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])_normals.Clone(); }
			set { _normals = CheckLength(value, _normals); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])_uv.Clone(); }
			set { _uv = CheckLength(value, _uv); }
		}

		public Color[] colors
		{
			get { return (Color[])_colors.Clone(); }
			set { _colors = CheckLength(value, _colors); }
		}

		public int[] triangles
		{
			get
			{
				var all = new List<int>();
				foreach (var subMesh in _subMeshes)
				{
					all.AddRange(subMesh);
				}
				return all.ToArray();
			}
			set
			{
				var indices = CheckIndices(value == null ? new int[0] : (int[])value.Clone(), null);
				if (indices == null)
				{
					return;
				}
				_subMeshes.Clear();
				_subMeshes.Add(indices);
			}
		}

		public int subMeshCount
		{
			get { return _subMeshes.Count; }
			set
			{
				if (value < 0)
				{
					Debug.LogError("Mesh.subMeshCount must not be negative");
					return;
				}
				while (_subMeshes.Count > value)
				{
					_subMeshes.RemoveAt(_subMeshes.Count - 1);
				}
				while (_subMeshes.Count < value)
				{
					_subMeshes.Add(new int[0]);
				}
			}
		}

		internal Mesh Copy()
		{
			var copy = new Mesh();
			copy.name = name;
			copy._vertices = _vertices;
			copy._normals = _normals;
			copy._uv = _uv;
			copy._uv2 = _uv2;
			copy._colors = _colors;
			copy._subMeshes.Clear();
			copy._subMeshes.AddRange(_subMeshes);
			return copy;
		}

		internal Vector3[] SharedVertices { get { return _vertices; } }

		// The vertex layout is no real buffer here, so keeping it or not makes no difference.
		public void Clear(bool keepVertexLayout = true)
		{
			_vertices = new Vector3[0];
			_normals = new Vector3[0];
			_uv = new Vector2[0];
			_uv2 = new Vector2[0];
			_colors = new Color[0];
			_subMeshes.Clear();
			_subMeshes.Add(new int[0]);
		}

		public void SetVertices(List<Vector3> inVertices)
		{
			_vertices = inVertices.ToArray();
		}

		public void SetColors(List<Color32> inColors)
		{
			var colors = new Color[inColors.Count];
			for (var i = 0; i < colors.Length; i++)
			{
				colors[i] = inColors[i];
			}
			_colors = CheckLength(colors, _colors);
		}

		// Channel 0 is the first uv set, channel 1 the second.
		public void SetUVs(int channel, List<Vector2> uvs)
		{
			switch (channel)
			{
				case 0:
					_uv = CheckLength(uvs.ToArray(), _uv);
					break;
				case 1:
					_uv2 = CheckLength(uvs.ToArray(), _uv2);
					break;
				default:
					// The engine keeps uv channels 0 to 7, while this stub logs and drops any
					// channel above 1.
					Debug.LogError("Mesh.SetUVs: only uv channels 0 and 1 are kept");
					break;
			}
		}

		public void SetTriangles(int[] inTriangles, int submesh)
		{
			if (submesh < 0 || submesh >= _subMeshes.Count)
			{
				Debug.LogError("Mesh.SetTriangles: submesh " + submesh + " is out of range");
				return;
			}
			_subMeshes[submesh] = CheckIndices((int[])inTriangles.Clone(), _subMeshes[submesh]);
		}

		// Each vertex normal is the normalised sum of the (area-weighted) normals of the triangles that use it.
		public void RecalculateNormals()
		{
			var sums = new Vector3[_vertices.Length];
			foreach (var subMesh in _subMeshes)
			{
				for (var i = 0; i + 2 < subMesh.Length; i += 3)
				{
					var a = subMesh[i];
					var b = subMesh[i + 1];
					var c = subMesh[i + 2];
					var faceNormal = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
					sums[a] += faceNormal;
					sums[b] += faceNormal;
					sums[c] += faceNormal;
				}
			}
			for (var i = 0; i < sums.Length; i++)
			{
				sums[i] = sums[i].normalized;
			}
			_normals = sums;
		}

		// Appends the given meshes (moved by their matrices when useMatrices is set) into this one: all
		// their triangles in one submesh when mergeSubMeshes is set, else one submesh per source submesh.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			var vertices = new List<Vector3>();
			var normals = new List<Vector3>();
			var uv = new List<Vector2>();
			var colors = new List<Color>();
			var subMeshes = new List<int[]>();
			var merged = new List<int>();
			bool allNormals = true, allUv = true, allColors = true;

			foreach (var instance in combine)
			{
				var mesh = instance.mesh;
				if (mesh == null)
				{
					continue;
				}
				var offset = vertices.Count;
				var matrix = instance.transform;
				foreach (var vertex in mesh._vertices)
				{
					vertices.Add(useMatrices ? matrix.MultiplyPoint3x4(vertex) : vertex);
				}
				foreach (var normal in mesh._normals)
				{
					normals.Add(useMatrices ? (matrix.MultiplyPoint3x4(normal) - matrix.MultiplyPoint3x4(Vector3.zero)).normalized : normal);
				}
				allNormals &= mesh._normals.Length == mesh._vertices.Length;
				allUv &= mesh._uv.Length == mesh._vertices.Length;
				allColors &= mesh._colors.Length == mesh._vertices.Length;
				uv.AddRange(mesh._uv);
				colors.AddRange(mesh._colors);

				// Every submesh of each source mesh is taken and the instance's subMeshIndex is
				// ignored, while the engine takes only the submesh that subMeshIndex names.
				foreach (var subMesh in mesh._subMeshes)
				{
					var shifted = new int[subMesh.Length];
					for (var i = 0; i < subMesh.Length; i++)
					{
						shifted[i] = subMesh[i] + offset;
					}
					if (mergeSubMeshes)
					{
						merged.AddRange(shifted);
					}
					else
					{
						subMeshes.Add(shifted);
					}
				}
			}

			_vertices = vertices.ToArray();
			_normals = allNormals ? normals.ToArray() : new Vector3[0];
			_uv = allUv ? uv.ToArray() : new Vector2[0];
			// The second uv set is always emptied here, while the engine carries the sources'
			// second uv set into the combined mesh.
			_uv2 = new Vector2[0];
			_colors = allColors ? colors.ToArray() : new Color[0];
			_subMeshes.Clear();
			if (mergeSubMeshes || subMeshes.Count == 0)
			{
				_subMeshes.Add(merged.ToArray());
			}
			else
			{
				_subMeshes.AddRange(subMeshes);
			}
		}

		// Like the engine, wrong data is reported in the log and not taken.
		private T[] CheckLength<T>(T[] values, T[] current)
		{
			if (values == null)
			{
				return new T[0];
			}
			if (values.Length != 0 && values.Length != _vertices.Length)
			{
				Debug.LogError("Mesh.SetData: the array needs one entry for each vertex (" + _vertices.Length + "), it has " + values.Length);
				return current;
			}
			return (T[])values.Clone();
		}

		private int[] CheckIndices(int[] indices, int[] current)
		{
			if (indices.Length % 3 != 0)
			{
				Debug.LogError("Mesh: the triangle index count must be a multiple of 3");
				return current;
			}
			foreach (var index in indices)
			{
				if (index < 0 || index >= _vertices.Length)
				{
					Debug.LogError("Mesh: a triangle index is out of the vertex range");
					return current;
				}
			}
			return indices;
		}
	}
}
