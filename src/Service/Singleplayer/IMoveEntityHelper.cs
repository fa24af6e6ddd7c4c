/*
 * Declares movement control for an entity: a destination set by coordinates or by Vector3 with a
 * speed, a rotation setter with NextRotation, Stop, and OnUpdate.
 */
using UnityEngine;

namespace Planet.Service.Singleplayer
{
    public interface IMoveEntityHelper
    {
        float NextRotation { get; }
        void SetRotation(float angle);
        float Speed { get; set; }
        void SetMoveTo(float x, float y, float z, float speed);
        void SetMoveTo(Vector3 destination, float speed);
        void Stop();
        void OnUpdate();
    }
}
