/*
 * Asks to drop count items from one inventory slot while on the map. The constructor stores both
 * values in a pDropItemAction on Msg, ProtoMessage returns it under DROP_ITEM_ACTION, and Logging
 * reports true.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    public class DropItemAction : ProtoAction
    {
        public DropItemAction(int slot, int count)
        {
            var dropItemAction = new pDropItemAction
            {
                count = count,
                slot = slot
            };

            Msg.drop_item_action = dropItemAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.DROP_ITEM_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.drop_item_action; }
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
            // Count is printed before slot, the reverse of the constructor's parameter order, so
            // DropItemAction(3, 10) shows "[count: 10, slot: 3]".
            return string.Format("{0} [count: {1}, slot: {2}]", ProtoMessage, Msg.drop_item_action.count, Msg.drop_item_action.slot);
        }
    }
}
