/*
 * Moves items between a block's inventory and the player's inventory while on the map. The
 * constructor addresses the block by chunk X and Z plus a block_index packed with
 * TDLBlockParser.PackPos. It records slot, item type, count and direction in a
 * pMoveInventoryItemAction and attaches it to Msg, and ProtoMessage returns it under
 * MOVE_INVENTORY_ITEM_ACTION.
 */
using System;
using System.Runtime.Serialization.Formatters;
using Planet.Enums;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Tools.Map;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    public class MoveInventoryItemAction : ProtoAction
    {
        public MoveInventoryItemAction(Vector2i chunkPosition, Vector3i blockPosition, int sourceSlot, int itemId, int count, bool toPlayerInventory, int targetSlot = -1)
        {
            var moveInventoryItemAction = new pMoveInventoryItemAction
            {
                chunk_position = new pChunkPosition
                {
                    x = chunkPosition.X,
                    z = chunkPosition.Z
                },
                block_index = TDLBlockParser.PackPos(blockPosition),
                source_slot = sourceSlot,
                count = count,
                item_type = itemId,
                to_player_inventory = toPlayerInventory
            };
            // The default of -1 means no target slot, so target_slot is assigned only for other
            // values. A targetSlot of 4 sets it to 4, while the default leaves the field
            // untouched.
            if(targetSlot != -1) {
                moveInventoryItemAction.target_slot = targetSlot;
            }
            Msg.move_inventory_item_action = moveInventoryItemAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.MOVE_INVENTORY_ITEM_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.move_inventory_item_action; }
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
            // Prints only item type, count and source slot; position, direction and target slot
            // are left out.
            return string.Format("{0}: [item_type: {1}, count: {2}, source_slot: {3}]", ProtoActionType, Msg.move_inventory_item_action.item_type, Msg.move_inventory_item_action.count, Msg.move_inventory_item_action.source_slot);
        }
    }
}
