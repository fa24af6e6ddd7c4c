/*
 * Sends a chat line to one friend from the main menu or on the map. The constructor pairs
 * targetUserId, stored as friend_id, with the message text in a pFriendChatAction on Msg.
 * ProtoMessage returns it under FRIEND_CHAT_ACTION.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action.Friendship {
    public class FriendChatAction : ProtoAction {
        public FriendChatAction(long targetUserId, string message) {
            var friendPrivateChatAction = new pFriendChatAction {
                friend_id = targetUserId,
                message = message
            };

            Msg.friend_chat_action = friendPrivateChatAction;
        }

        public override pMessage.Type ProtoActionType {
            get { return pMessage.Type.FRIEND_CHAT_ACTION; }
        }

        protected override IExtensible ProtoMessage {
            get { return Msg.friend_chat_action; }
        }

        public override GameState RequiredGameState {
            get { return GameState.MainMenu | GameState.OnMap; }
        }

        public override bool Logging {
            get { return true; }
        }

        public override string ToString() {
            // Includes the full message text in the output, so the typed chat line appears
            // verbatim wherever this string is written.
            return string.Format("{0}: friend_id:{1}; message:{2}]", ProtoMessage, Msg.friend_chat_action.friend_id, Msg.friend_chat_action.message);
        }
    }
}
