/*
 * Builds a deactivate-player message that carries no fields of its own, so only the message type
 * distinguishes it. Like its activate counterpart it is OnMap-only, and it overrides Logging to
 * true.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    internal class PlayerDeactivatedAction : ProtoAction
    {
        public PlayerDeactivatedAction()
        {
            var message = new pDeactivatePlayerAction();
            Msg.deactivatePlayerAction = message;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.DEACTIVATE_PLAYER_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.deactivatePlayerAction; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override bool Logging { get { return true; } }
    }
}
