/*
 * Wraps a user's chat text in pChatAction and stores it in Msg.chat_action. The string is passed
 * through as given, with no trimming or length check here, and the action is only valid in
 * GameState.OnMap.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    internal class ProtoChatAction : ProtoAction
    {
        public ProtoChatAction(string userMessage)
        {
            var chatAction = new pChatAction
            {
                message = userMessage
            };
            Msg.chat_action = chatAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.CHAT_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.chat_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }
    }
}
