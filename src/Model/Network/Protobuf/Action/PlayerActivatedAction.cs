/*
 * Builds an activate-player message with no fields of its own, so the message type is its whole
 * content. It is restricted to GameState.OnMap and overrides Logging to true, where the
 * ProtoAction default is false.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    internal class PlayerActivatedAction : ProtoAction
    {
        public PlayerActivatedAction()
        {
            var message = new pActivatePlayerAction();
            Msg.activatePlayerAction = message;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.ACTIVATE_PLAYER_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.activatePlayerAction; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override bool Logging { get { return true; } }
    }
}
