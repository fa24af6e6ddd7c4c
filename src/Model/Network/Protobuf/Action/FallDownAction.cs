/*
 * Reports a fall on the map with its height and landing spot. The constructor builds a
 * pMapPosition from the chunk's X and Z, the x, y and z of blockPos, and the yaw and pitch bytes.
 * It nests that position in a pFallDownAction together with fall_height and attaches the result to
 * Msg. ProtoMessage returns it under FALL_DOWN_ACTION, and Logging reports true.
 */
using Planet.Enums;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using protocol;
using ProtoBuf;
using UnityEngine;

namespace Planet.Model.Network.Protobuf.Action
{
    public class FallDownAction : ProtoAction
    {
        /// <summary>
        /// blockPos is a UnityEngine.Vector3, so the landing coordinates stay as fractional floats,
        /// unlike the integer chunk X and Z. Yaw and pitch arrive already reduced to single bytes.
        /// </summary>
        public FallDownAction(float fallHeight, Vector2i chunkPos, Vector3 blockPos, byte yaw, byte pitch)
        {
            var fallDownAction = new pFallDownAction
            {
                fall_height = fallHeight,
                landing_position = new pMapPosition
                {
                    chunk_position = new pChunkPosition
                    {
                        x = chunkPos.X,
                        z = chunkPos.Z
                    },
                    pitch = pitch,
                    yaw = yaw,
                    x = blockPos.x,
                    y = blockPos.y,
                    z = blockPos.z,
                }
            };

            Msg.fall_down_action = fallDownAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.FALL_DOWN_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.fall_down_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override bool Logging
        {
            get { return true; }
        }

        public override string ToString()
        {
            var mapPos = Msg.fall_down_action.landing_position;

            return
                string.Format(
                              "{0}: [fall_height: {1}; pMapPosition: {2}]",
                              ProtoMessage,
                              Msg.fall_down_action.fall_height,
                              mapPos.ConvertToString()
                             );
        }
    }
}
