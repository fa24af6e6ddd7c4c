/*
 * Builds a ping that is valid in every game state (GameState.All) and overrides IsHumanAction to
 * return false. ToString prints the message type and the user-activity flag.
 */
using Planet.Enums;
using Planet.Tools;
using ProtoBuf;
using Planet.Tools.Map;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    internal class PingAction : ProtoAction
    {
        public PingAction(bool isUserActive = false)
        {
            var msgPingAction = new pPingAction();
            // is_user_active is assigned only when the argument is true; for false the field is
            // left unassigned rather than being set explicitly.
            if (isUserActive) msgPingAction.is_user_active = true;
            Msg.ping_action = msgPingAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.PING_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.ping_action; }
        }

        public override bool IsHumanAction
        {
            get { return false; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.All; }
        }

        public override string ToString()
        {
            return string.Format("{0}: [is_user_active:{1}]", ProtoActionType, Msg.ping_action.is_user_active);
        }
    }
}
