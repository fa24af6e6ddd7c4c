/*
 * Hits one entity while on the map, given by its id and the chunk holding it. The constructor
 * copies the chunk's X and Z into a pChunkPosition and stores both in a pHitEntityAction on Msg.
 * ProtoMessage returns that message under HIT_ENTITY_ACTION.
 */
using Planet.Enums;
using Planet.Tools.Extensions;
using protocol;
using ProtoBuf;
using Planet.Tools.Map;

namespace Planet.Model.Network.Protobuf.Action
{
    public class HitEntityAction : ProtoAction
    {
        public HitEntityAction(long entityId, Vector2i chunkPosition)
        {
            var pHitEntityAction = new pHitEntityAction
            {
                entity_id = entityId,
                chunk_position = new pChunkPosition
                {
                    x = chunkPosition.X,
                    z = chunkPosition.Z
                }
            };

            Msg.hit_entity_action = pHitEntityAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.HIT_ENTITY_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.hit_entity_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }
    }
}
