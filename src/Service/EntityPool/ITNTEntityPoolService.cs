/*
 * Pool of TNT item views on the shared base, keyed by id in TNTPool and grouped by position in
 * TNTs, and updated from pMapEntityUpdatedEvent.
 */
namespace Planet.Service.EntityPool
{
    using System.Collections.Generic;
    using Planet.Tools.Map;
    using Planet.View.Entity;
    using protocol;
    using Uniject.Interface;
    using UnityEngine;

    public interface ITNTEntityPoolService : IEntityPoolServiceBase<ITNTItemView>, IReleasable
    {
        Dictionary<Vector3i, List<ITNTItemView>> TNTs { get; }

        Dictionary<long, ITNTItemView> TNTPool { get; }

        void MapEntityUpdated(pMapEntityUpdatedEvent @event);
    }
}
