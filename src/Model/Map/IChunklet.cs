/*
 * Represents one section of the map. It exposes its position, bounds, block counts, dirty and
 * build state, visibility, and the game object that shows its mesh. Events report changes to the
 * dirty state, finished builds and changes in visibility. Three separate setters set different
 * dirty kinds: normal, light-only and priority.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Tools.Map;
using Planet.View.Map;
using UnityEngine;

namespace Planet.Model.Map
{
	public interface IChunklet
	{
		event Action<IChunklet> ChangeDirtyState;

		event Action<DirtyStatus, IChunklet> ChunkletBuild;

		event Action<Vector3i, bool> VisibleStateChanged;

		IChunkletGameObject ChunkletGo { get; }

		Dictionary<Vector3i, Chunklet.CauldronInfo> CauldronsInfos { get; }

		DirtyStatus Dirty { get; }

		int EmptyBlocksCount { get; set; }

		bool HasBlockOnHeightMap { get; set; }

		bool IsBuilding { get; set; }

		bool IsDisposed { get; }

		bool IsEmpty { get; }

		bool IsMeshEmpty { get; }

		bool IsSolid { get; }

		bool IsStub { get; }

		bool NearPlayer { get; set; }
		Vector3i Position { get; }

		int SolidBlocksCount { get; set; }

		bool IsVisible { get; set; }

		Bounds Bounds { get; }

		bool IsBuilt { get; set; }

		bool CheckChunkletToBuild();

		void Disable();

		void Dispose();

		void Enable();

		void Hide();

		/// <summary>
		/// Takes the chunklet along with the mesh, matching the first two arguments of the
		/// IChunkletBuilder callback.
		/// </summary>
		void SetMesh(IMeshData meshData, IChunklet chunklet);

		void SetChunkletGameObject(IChunkletGameObject chunkletGameObject);

		void SetDirty();

		void SetLightDirty();

		void SetMaterials(Material[] materials);

		void SetPriorityDirty();
	}
}
