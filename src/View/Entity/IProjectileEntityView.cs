/*
 * Adds projectile state to a map entity view: stuck and floating flags, a setter for the stuck
 * position that can also hide the view, and an intersection event carrying two longs, a Ray and a
 * float.
 */
using System;
using UnityEngine;

namespace Planet.View.Entity
{
    public interface IProjectileEntityView : IMapEntityView
    {
        event Action<long, long, Ray, float> CheckIntersection;

        bool IsStuck { get; }
        bool IsFloating { get; }

        void SetStuckPosition(Vector3 position, bool shouldBeHidden = false);
    }
}
