/*
 * Pairs an enemy's rotation, as a Unity vector, with its position in the protocol's pMapPosition
 * form.
 */
using protocol;
using UnityEngine;

namespace Planet.Model.Network.Multiplayer
{
    public struct EnemyPosition
    {
        public Vector3 Rotation;
        public pMapPosition Position;
    }
}
