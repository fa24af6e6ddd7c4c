/*
 * Moves items between the private chest and the player's inventory while on the map. Unlike the
 * block-inventory move, it carries no chunk or block position. It stores source slot, item type,
 * count, direction and an optional target slot in a pMovePrivateChestItemAction on Msg, which
 * ProtoMessage returns under MOVE_PRIVATE_CHEST_ITEM_ACTION.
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
    public class MovePrivateChestItemAction : ProtoAction
    {
        public MovePrivateChestItemAction(int sourceSlot, int itemId, int count, bool toPlayerInventory, int targetSlot = -1)
        {
            var movePrivateChestItemAction = new pMovePrivateChestItemAction
            {
                source_slot = sourceSlot,
                count = count,
                item_type = itemId,
                to_player_inventory = toPlayerInventory
            };
            // A targetSlot of -1, the default, leaves target_slot unassigned; any other value,
            // such as 2, is written to the message.
            if(targetSlot != -1) {
                movePrivateChestItemAction.target_slot = targetSlot;
            }
            Msg.move_private_chest_item_action = movePrivateChestItemAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.MOVE_PRIVATE_CHEST_ITEM_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.move_private_chest_item_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override string ToString()
        {
            return string.Format("{0}: [item_type: {1}, count: {2}, source_slot: {3}]", ProtoActionType, Msg.move_private_chest_item_action.item_type, Msg.move_private_chest_item_action.count, Msg.move_private_chest_item_action.source_slot);
        }
    }
}
