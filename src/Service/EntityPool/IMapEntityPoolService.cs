/*
 * Pool of general map entity views on the shared base, keyed by id and grouped by Vector3i
 * position, and updated from pMapEntityUpdatedEvent. Its events announce added arrows and
 * snowballs by id and mob position changes. CheckIntersection carries two ids, a Ray and a float,
 * and arrows have a pickup lock set with a delayed unlock.
 */
namespace Planet.Service.EntityPool
{
    using System;
    using System.Collections.Generic;
    using Planet.Tools.Map;
    using Planet.View.Entity;
    using protocol;
    using Uniject.Interface;
    using UnityEngine;

    public interface IMapEntityPoolService : IEntityPoolServiceBase<IMapEntityView>, IReleasable
    {
        event Action<long> ArrowAdded;

        event Action<long, long, Ray, float> CheckIntersection;

        event Action<long> SnowballAdded;

        event Action<IMobEntityView> MobEntityPositionChanged;

        HashSet<long> ArrowsLockedForPickUp { get; set; }

        Dictionary<Vector3i, List<IMapEntityView>> MapEntities { get; }

        Dictionary<long, IMapEntityView> MapEntityPool { get; }

        /// <summary>
        /// Unlike in the droppable and survival pools, this interval has no default, so callers
        /// must pass it.
        /// </summary>
        void DelayedUnlockItemPickup(long id, float dropItemUnlockInterval);

        void MapEntityUpdated(pMapEntityUpdatedEvent @event);

        void PickUpItem(long id, Vector3 sourcePlayerPosition);
    }
}
