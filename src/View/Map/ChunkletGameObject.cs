/*
 * Wraps the pooled game object that renders one chunklet's mesh, and tracks whether that mesh is
 * empty and which atlas types it used. SetMesh fills the shared mesh from mesh data and marks the
 * chunklet dirty when conversion fails. It also recomputes IsEmpty, which raises
 * EmptyMeshStateChanged only on an actual change. Pool hooks reactivate the object or clear and
 * hide it, and Destroy only raises the Dispose event for listeners.
 */
using System;
using Planet.Enums;
using Planet.Game;
using Planet.Model.Map;
using Planet.View.Game.Shared;
using Planet.Tools.Pool;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Map
{
    public class ChunkletGameObject : RuntimeInstantiatedItem, IChunkletGameObject
    {
        private bool _isEmpty = true;

        [Specify]
        private readonly MeshFilter _filter;

        [Specify]
        private readonly MeshRenderer _renderer;

        public ChunkletGameObject([Resource(Path = "Prefabs/Map/ChunkletGO", ScenePath = "Map")] TestableGameObject obj,
                                  Mesh mesh)
            : base(obj)
        {
            // The mesh given here stays the filter's shared mesh for the object's life; SetMesh
            // and Disable write into it in place.
            _filter.sharedMesh = mesh;
            IsActive = true;
            AtlasTypes = AtlasType.None;
        }

        public event Action<IChunkletGameObject> Dispose;

        public event Action EmptyMeshStateChanged;

        public AtlasType AtlasTypes { get; private set; }

        public bool IsActive { get; private set; }

        public bool IsEmpty
        {
            get { return _isEmpty; }
            private set
            {
                if (_isEmpty != value)
                {
                    _isEmpty = value;
                    // The event fires only on a real transition, so setting the same value again
                    // stays silent.
                    OnEmptyMeshStateChanged();
                }
            }
        }

        public void Destroy()
        {
            OnDisposed();
        }

        public void Disable()
        {
            // Clears the shared mesh in place; the false argument asks Unity not to keep the
            // vertex layout. IsEmpty is set before the object is hidden, so listeners see the
            // empty state first.
            _filter.sharedMesh.Clear(false);
            IsEmpty = true;
            Obj.SetActive(false);
            IsActive = false;
        }

        public void EnableRenderer(bool enable)
        {
            _renderer.enabled = enable;
        }

        public void Init(IChunklet chunklet, string name = null)
        {
            // Shifting each chunklet coordinate left by 4 multiplies it by 16, e.g. X = 3 gives a
            // world X of 48.
            Obj.Transform.Position = new Vector3(chunklet.Position.X << 4, chunklet.Position.Y << 4, chunklet.Position.Z << 4);
        }

        public void SetMaterials(Material[] materials)
        {
            _renderer.materials = materials;
        }

        public void SetMesh(IMeshData meshData, IChunklet chunklet)
        {
            // The object is reactivated before the null check, so a null meshData still leaves it
            // active when the exception is thrown.
            if (!Obj.activeSelf)
            {
                Obj.SetActive(true);
                IsActive = true;
            }

            if (meshData == null)
            {
                throw new ArgumentNullException("meshData");
            }

            AtlasType atlasType;
            var result = meshData.ToMesh(_filter.sharedMesh, _renderer, out atlasType);

            // On a failed conversion the chunklet is marked dirty, presumably for a rebuild.
            // AtlasTypes is replaced only on success with a non-None type, so an atlas-free mesh
            // keeps the previous value.
            if (!result)
            {
                chunklet.SetDirty();
            }
            else if (atlasType != AtlasType.None)
            {
                AtlasTypes = atlasType;
            }

            // Emptiness is judged from the resulting vertex count, so even a failed conversion
            // updates it.
            IsEmpty = _filter.sharedMesh.vertexCount == 0;
        }

        public void OnGetFromPool()
        {
            Obj.SetActive(true);
            EnableRenderer(true);
            // Resets to empty on reuse, which raises EmptyMeshStateChanged when the pooled object
            // last held geometry.
            IsEmpty = true;
            IsActive = true;
        }

        public void OnPutToPool()
        {
            Disable();
        }

        private void OnDisposed()
        {
            if (Dispose != null)
            {
                Dispose(this);
            }
        }

        private void OnEmptyMeshStateChanged()
        {
            if (EmptyMeshStateChanged != null)
            {
                EmptyMeshStateChanged();
            }
        }
    }
}
