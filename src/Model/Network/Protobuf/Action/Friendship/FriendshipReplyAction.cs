/*
 * Answers a friendship request from the main menu or on the map. The constructor records
 * targetUserId and whether the request is accepted in a pFriendshipReplyAction on Msg.
 * ProtoMessage returns it under FRIENDSHIP_REPLY_ACTION, and Logging reports true.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action.Friendship {
    public class FriendshipReplyAction : ProtoAction {
        public FriendshipReplyAction(long targetUserId, bool isAccepted) {
            var friendshipReplyAction = new pFriendshipReplyAction {
                target_user_id = targetUserId,
                is_accepted = isAccepted
            };

            Msg.friendship_reply_action = friendshipReplyAction;
        }

        public override pMessage.Type ProtoActionType {
            get { return pMessage.Type.FRIENDSHIP_REPLY_ACTION; }
        }

        protected override IExtensible ProtoMessage {
            get { return Msg.friendship_reply_action; }
        }

        public override GameState RequiredGameState {
            get { return GameState.MainMenu | GameState.OnMap; }
        }

        public override bool Logging {
            get { return true; }
        }

        public override string ToString() {
            // The bool prints through its own ToString, so an accepted reply to user 7 reads
            // "[target_user_id:7, isAccepted:True]".
            return string.Format("{0}: [target_user_id:{1}, isAccepted:{2}]", ProtoMessage, Msg.friendship_reply_action.target_user_id, Msg.friendship_reply_action.is_accepted);
        }
    }
}
