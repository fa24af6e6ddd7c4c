/*
 * Announces a disconnect. The constructor attaches an empty pDisconnectAction to Msg, and
 * ProtoMessage returns it under DISCONNECT_ACTION. It reports IsHumanAction as false, and its
 * RequiredGameState is the bitwise OR of Connect, Account, MainMenu and OnMap rather than a single
 * state.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    class DisconnectAction : ProtoAction
    {
        public DisconnectAction()
        {
            var disconnectAction = new pDisconnectAction();

            Msg.disconnect_action = disconnectAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.DISCONNECT_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.disconnect_action; }
        }

        public override bool IsHumanAction
        {
            get { return false; }
        }

        public override GameState RequiredGameState
        {
            get
            {
                return GameState.Connect | GameState.Account | GameState.MainMenu | GameState.OnMap;
            }
        }
    }
}
