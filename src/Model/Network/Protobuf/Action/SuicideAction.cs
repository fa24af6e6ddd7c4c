/*
 * Builds an empty suicide request whose message type is its only content. It is valid only in
 * GameState.OnMap and is logged.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    public class SuicideAction : ProtoAction
    {
        public SuicideAction()
        {
            var suicideAction = new pSuicideAction();
            Msg.suicide_action = suicideAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.SUICIDE_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.suicide_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override bool Logging { get { return true; } }
    }
}
