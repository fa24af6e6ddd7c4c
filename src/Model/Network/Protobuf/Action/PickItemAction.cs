/*
 * Builds a pick-item request that names an entity by id and the chunk it lies in. The payload sits
 * in Msg.pick_item_action, which ProtoMessage returns, and the action is meant only for
 * GameState.OnMap.
 */
using Planet.Enums;
using ProtoBuf;
using Planet.Tools.Map;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    public class PickItemAction : ProtoAction
    {
        public PickItemAction(long entityId, Vector2i chunkPositon)
        {
            // Only the chunk's X and Z are copied, because the chunk position has no Y component.
            var pickItemAction = new pPickItemAction
            {
                chunk_position = new pChunkPosition {x = chunkPositon.X, z = chunkPositon.Z},
                entity_id = entityId
            };
            Msg.pick_item_action = pickItemAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.PICK_ITEM_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.pick_item_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override string ToString()
        {
            return string.Format("pPickItemAction entity_id: " + Msg.pick_item_action.entity_id);
        }
    }
}
