/*
 * Asks to leave the current map. The constructor attaches an empty pLeaveMapAction to Msg,
 * ProtoMessage returns it under LEAVE_MAP_ACTION, RequiredGameState is OnMap only, and Logging
 * reports true.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    class LeaveMapAction : ProtoAction
    {
        public LeaveMapAction()
        {
            var leaveMapAction = new pLeaveMapAction();
            Msg.leave_map_action = leaveMapAction;
        }
        
        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.LEAVE_MAP_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.leave_map_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override bool Logging
        {
            get { return true; }
        }
    }
}
