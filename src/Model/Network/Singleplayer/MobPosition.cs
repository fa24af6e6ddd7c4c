/*
 * Holds a mob's rotation and position, both as plain Unity vectors, unlike the multiplayer struct,
 * which uses pMapPosition for position.
 */
using UnityEngine;

namespace Planet.Model.Network.Singleplayer
{
    public struct MobPosition
    {
        public Vector3 Rotation;
        public Vector3 Position;
    }
}
