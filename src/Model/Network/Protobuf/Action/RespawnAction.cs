/*
 * Builds an empty respawn request whose message type is its only content. It is valid only in
 * GameState.OnMap and turns Logging on.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    internal class RespawnAction : ProtoAction
    {
        public RespawnAction()
        {
            var message = new pRespawnAction();
            Msg.respawn_action = message;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.RESPAWN_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.respawn_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override bool Logging { get { return true; } }
    }
}
