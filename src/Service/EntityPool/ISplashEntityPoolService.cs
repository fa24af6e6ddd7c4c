/*
 * Pool of splash entity views on the shared base, keyed by id in SplashPool and grouped by
 * position in Splashes. It is updated from pMapEntityUpdatedEvent and raises CheckIntersection
 * with the same signature as the map entity pool.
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

    public interface ISplashEntityPoolService : IEntityPoolServiceBase<ISplashEntityView>, IReleasable
    {
        event Action<long, long, Ray, float> CheckIntersection;

        Dictionary<Vector3i, List<ISplashEntityView>> Splashes { get; }

        Dictionary<long, ISplashEntityView> SplashPool { get; }

        void MapEntityUpdated(pMapEntityUpdatedEvent @event);
    }
}
