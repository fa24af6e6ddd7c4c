/*
 * Describes a shot: where the projectile starts (chunk X/Z, position within the chunk, yaw and
 * pitch as bytes) and its launch velocity. Each Vector3 is copied component by component into the
 * protobuf types, using the same position layout as the player move message. The action is valid
 * only in GameState.OnMap.
 */
using Planet.Enums;
using ProtoBuf;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Model.Network.Protobuf.Action
{
    internal class ShootAction : ProtoAction
    {
        public ShootAction(Vector2i chunkPos, Vector3 projectilePosition, byte yaw, byte pitch, Vector3 shootVelocity)
        {
            // The velocity goes into its own pVector and is not derived from yaw and pitch, so
            // direction and rotation are sent independently.
            var shootAction = new pShootAction
            {
                projectile_position = new pMapPosition
                {
                    chunk_position = new pChunkPosition
                    {
                        x = chunkPos.X,
                        z = chunkPos.Z
                    },
                    pitch = pitch,
                    yaw = yaw,
                    x = projectilePosition.x,
                    y = projectilePosition.y,
                    z = projectilePosition.z
                },
                vector = new pVector
                {
                    x = shootVelocity.x,
                    y = shootVelocity.y,
                    z = shootVelocity.z
                }
            };

            Msg.shoot_action = shootAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.SHOOT_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.shoot_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }
    }
}
