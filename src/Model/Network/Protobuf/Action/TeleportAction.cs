/*
 * Builds a teleport request in one of four forms: with no target (only the time-limit and
 * writable-chunk flags), to another player by id, through a portal in a pDirection, or to a given
 * chunk. Each constructor assigns only its own target field, so a message carries at most one of
 * them. The action is valid only in GameState.OnMap and is logged.
 */
using Planet.Enums;
using ProtoBuf;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    public class TeleportAction : ProtoAction
    {
        /// <summary>
        /// Both flags default to false, and no target field is assigned.
        /// </summary>
        public TeleportAction(bool ignoreTimeLimit = false, bool needsWritableChunks = false)
        {
            var teleportAction = new pTeleportAction
            {
                ignores_time_limit = ignoreTimeLimit,
                needs_writable_chunk = needsWritableChunks
            };
            Msg.teleport_action = teleportAction;
        }

        public TeleportAction(long playerId, bool ignoreTimeLimit = false)
        {
            var teleportAction = new pTeleportAction { target_user_id = playerId };
            Msg.teleport_action = teleportAction;

            teleportAction.ignores_time_limit = ignoreTimeLimit;
        }

        public TeleportAction(pDirection direction)
        {
            var teleportAction = new pTeleportAction { portal_direction = direction };
            Msg.teleport_action = teleportAction;
        }

        /// <summary>
        /// needs_writable_chunk is always true for a chunk target, and no parameter changes it.
        /// </summary>
        public TeleportAction(Vector2i chunkPosition, bool ignoreTimeLimit = false)
        {
            var teleportAction = new pTeleportAction
            {
                target_chunk_position = new pChunkPosition
                {
                    x = chunkPosition.X,
                    z = chunkPosition.Z
                },
                needs_writable_chunk = true,
                ignores_time_limit = ignoreTimeLimit
            };
            Msg.teleport_action = teleportAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.TELEPORT_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.teleport_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override bool Logging { get { return true; } }

        public override string ToString()
        {
            // The checks run in a fixed order: portal direction, then target user, then target
            // chunk, and the first one present decides the text. A request without any of them
            // prints only the message type.
            if (Msg.teleport_action.portal_directionSpecified)
            {
                return string.Format("{0} [direction={1}]", ProtoActionType, Msg.teleport_action.portal_direction);
            }
            if (Msg.teleport_action.target_user_idSpecified)
            {
                return string.Format("{0} [target_user_id={1}, ignore_tile_limit={2}]", ProtoActionType, Msg.teleport_action.target_user_id, Msg.teleport_action.ignores_time_limit);
            }
            if (Msg.teleport_action.target_chunk_position != null)
            {
                return string.Format("{0} [target_chunk_position={1}, ignore_tile_limit={2}]", ProtoActionType, Msg.teleport_action.target_chunk_position.ConvertToString(), Msg.teleport_action.ignores_time_limit);
            }
            return string.Format("{0}", ProtoActionType);
        }
    }
}
