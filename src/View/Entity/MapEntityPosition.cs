/*
 * A mutable position and rotation pair; as a struct it is copied on assignment, and its default
 * holds two zero vectors.
 */
using UnityEngine;

namespace Planet.View.Entity
{
    public struct MapEntityPosition
    {
        public Vector3 Position;
        public Vector3 Rotation;
    }
}
