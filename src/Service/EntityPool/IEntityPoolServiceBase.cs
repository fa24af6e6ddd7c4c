/*
 * Generic base for entity pools. Views of type T, which must be a class implementing
 * IMapEntityView, are held by long id. The pool can be initialized, cleared whole or per chunk,
 * lit per chunklet or fully, and have its renderers toggled.
 */
namespace Planet.Service.EntityPool
{
    using System.Collections.Generic;
    using Planet.Tools.Map;
    using Planet.View.Entity;
    using Uniject.Interface;
    using UnityEngine;

    public interface IEntityPoolServiceBase<T> : IReleasable where T : class, IMapEntityView
    {
        Dictionary<long, T> EntitiesPool { get; }

        bool EntityRenderersEnabled { get; }

        void CheckVisibilityEntity(Vector3i position, bool nearPlayer);

        void ClearChunkEntities(Vector2i chunkPosition);

        void ClearEntityPools();

        void EnableEntityRenderers(bool enable);

        void Initialize();

        void UpdateEntityLight(Vector3i chunkletPosition);

        void UpdateEntityLight();
    }
}
