/*
 * Holds mesh geometry as lists of vertices, two UV sets and colors, which can be rotated or
 * translated. ToMesh copies the data into a Unity Mesh. It also carries a pool index, given
 * through Initialize.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Atlas;
using Planet.Enums;
using UnityEngine;

namespace Planet.Model.Map
{
	public interface IMeshData
	{
		event Action<IMeshData> Disposing;

		List<Vector3> Vertices { get; }

		List<Vector2> Uv { get; }

		List<Vector2> Uv1 { get; }

		List<Color32> Colors { get; }

		int PoolIndex { get; }

		/// <summary>
		/// Indices are requested per atlas, so each atlas is asked for its own index list.
		/// </summary>
		List<int> GetIndices(IAtlas atlas);

		bool ToMesh(Mesh mesh, MeshRenderer renderer = null);

		void Rotate(Quaternion rotation);

		void Translate(Vector3 translate);

		void Prepare();

		void Dispose();

		void SetGrayscaledMaterials(IAtlasResources atlasResources);

		/// <summary>
		/// This overload also reports the atlas types it used through an out parameter.
		/// </summary>
		bool ToMesh(Mesh sharedMesh, MeshRenderer _renderer, out AtlasType atlasTypes);

		void Initialize(int size, int poolIndex);

		void ReplaceMaterial(AtlasType atlasType, Material material);
	}
}
