/*
 * Pooled chunklet game object: initialized with a chunklet and a name, it takes mesh data and
 * materials and toggles its renderer. It reports empty-mesh changes and disposal, and exposes its
 * empty, active and atlas type state.
 */
using System;
using Planet.Model.Map;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Uniject.Interface;

namespace Planet.View.Map
{
	public interface IChunkletGameObject : IPoolable
	{
		bool IsEmpty { get; }

		bool IsActive { get; }

		void Disable();

		void SetMesh(IMeshData meshData, IChunklet chunklet);

		void Destroy();

		void Init(IChunklet chunklet, string name);

		event Action<IChunkletGameObject> Dispose;

		event Action EmptyMeshStateChanged;
		
		void EnableRenderer(bool enable);

		void SetMaterials(UnityEngine.Material[] materials);
		
		Planet.Enums.AtlasType AtlasTypes { get; }
	}
}
