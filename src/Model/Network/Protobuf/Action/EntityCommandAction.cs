/*
 * Issues a command to one entity while on the map, addressed by the entity's id and the chunk it
 * is in. The constructor copies the chunk's X and Z into a pChunkPosition and stores both in a
 * pEntityCommandAction on Msg. ProtoMessage returns that message for ENTITY_COMMAND_ACTION.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;
using Planet.Tools.Map;

namespace Planet.Model.Network.Protobuf.Action
{
    public class EntityCommandAction : ProtoAction
    {
        public EntityCommandAction(long entityId, Vector2i chunkPosition)
        {
            var pEntityCommandAction = new pEntityCommandAction
            {
                entity_id = entityId,
                chunk_position = new pChunkPosition
                {
                    x = chunkPosition.X,
                    z = chunkPosition.Z
                }
            };

            Msg.entity_command_action = pEntityCommandAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.ENTITY_COMMAND_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.entity_command_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override string ToString()
        {
            var action = Msg.entity_command_action;
            // The chunk position is passed as an object, so its text is whatever pChunkPosition's
            // own ToString yields. This is not an x,z pair like the ConvertToString calls in the
            // block-entity actions.
            return string.Format("{0}: [entityId: {1}, pChunkPosition: {2}]",
                                 ProtoActionType,
                                 action.entity_id,
                                 action.chunk_position);
        }
    }
}
