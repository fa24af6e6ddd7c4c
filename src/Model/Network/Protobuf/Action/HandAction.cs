/*
 * Sends a hand action on the map in one of three forms, each built by its own constructor: a
 * gesture mapped from ActionType, an inventory slot number, or a full pItem. Every constructor
 * sets exactly one field of a fresh pHandAction and attaches it to Msg, and ProtoMessage returns
 * it under HAND_ACTION. ToString picks its layout by whether the item field was set.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    class HandAction : ProtoAction
    {
        public HandAction(ActionType actionType)
        {
            Msg.hand_action = new pHandAction
            {
                gesture = GetGesture(actionType)
            };
        }

        public HandAction(int itemSlot)
        {
            var handAction = new pHandAction
            {
                item_slot = itemSlot
            };

            Msg.hand_action = handAction;
        }

        public HandAction(pItem item)
        {
            var handAction = new pHandAction
            {
                item = item
            };

            Msg.hand_action = handAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.HAND_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.hand_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override string ToString()
        {
            // The gesture and item-slot constructors leave item null, so this branch prints
            // gesture and item_slot. Only the pItem constructor sets item, and in that case the
            // item's type and metadata replace the slot.
            return Msg.hand_action.item == null
                ? string.Format("{0}: [gesture:{1}, item_slot:{2}]",
                                ProtoActionType,
                                Msg.hand_action.gesture,
                                Msg.hand_action.item_slot)
                : string.Format("{0}: [gesture:{1}, item:{2}, metadata:{3}]",
                                ProtoActionType,
                                Msg.hand_action.gesture,
                                Msg.hand_action.item.type,
                                Msg.hand_action.item.metadata);
        }

        /// <summary>
        /// Maps each listed ActionType to the HandGesture of the same meaning. Any value not in the
        /// switch falls through to CLICK, so an unmapped action is sent as a click rather than
        /// raising an error.
        /// </summary>
        private HandGesture GetGesture(Enums.ActionType actionType)
        {
            switch (actionType)
            {
                    case Enums.ActionType.Click:
                    return HandGesture.CLICK;
                    case Enums.ActionType.HoldStart:
                    return HandGesture.HOLD_START;
                    case Enums.ActionType.HoldFinish:
                    return HandGesture.HOLD_FINISH;
                    case Enums.ActionType.ChangeItem:
                    return HandGesture.CHANGE_ITEM;
                    case Enums.ActionType.StartAiming:
                    return HandGesture.START_AIMING;
                    case Enums.ActionType.StopAiming:
                    return HandGesture.STOP_AIMING;
                    case Enums.ActionType.Eat:
                    return HandGesture.EAT;
            }
            return HandGesture.CLICK;
        }
    }
}
