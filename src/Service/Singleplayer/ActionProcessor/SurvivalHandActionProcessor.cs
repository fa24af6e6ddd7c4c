/*
 * Handles hand actions in survival play by acting only on slot changes. A CHANGE_ITEM_SLOT gesture
 * sets the player's current inventory slot, and every other gesture is ignored without calling the
 * creative base. Process returns null.
 */
using System.Collections.Generic;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using Planet.Tools.Map;
using protocol;

namespace Planet.Service.Singleplayer.ActionProcessor
{
    public class SurvivalHandActionProcessor : CreativeHandActionProcessor
    {
        private readonly ISingleplayerPlayer _singleplayerPlayer;
        public SurvivalHandActionProcessor(IProcessEventService processEventService, ISingleplayerPlayerHolder singleplayerPlayerHolder) : base(processEventService)
        {
            _singleplayerPlayer = singleplayerPlayerHolder.Player;
        }
        public override List<Vector2i> Process(ProtoAction action)
        {
            var handAction = action.Msg.hand_action;
            var gesture = handAction.gesture;

            if (gesture == HandGesture.CHANGE_ITEM_SLOT)
            {
                // item_slot is narrowed to short here with no range check.
                _singleplayerPlayer.SingleplayerInventory.CurrentInventorySlot = (short)handAction.item_slot;
            }

            return null;
        }
    }
}
