/*
 * Declares an update of fishing rod state from a position, a velocity and a Vector2 rotation.
 */
using Uniject.Interface;
using UnityEngine;

namespace Planet.Service.Singleplayer
{
    public interface IFishingService : IReleasable
    {
        void UpdateFishingRodState(Vector3 position, Vector3 velocity, Vector2 rotation);
    }
}
