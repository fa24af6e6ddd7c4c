/*
 * Sends a friendship request to one user from the main menu or on the map. The constructor stores
 * targetUserId in a pFriendshipRequestAction on Msg, ProtoMessage returns it under
 * FRIENDSHIP_REQUEST_ACTION, and Logging reports true.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action.Friendship {
    public class FriendshipRequestAction : ProtoAction {
        public FriendshipRequestAction(long targetUserId) {
            var friendshipRequestAction = new pFriendshipRequestAction {
                target_user_id = targetUserId
            };

            Msg.friendship_request_action = friendshipRequestAction;
        }

        public override pMessage.Type ProtoActionType {
            get { return pMessage.Type.FRIENDSHIP_REQUEST_ACTION; }
        }

        protected override IExtensible ProtoMessage {
            get { return Msg.friendship_request_action; }
        }

        public override GameState RequiredGameState {
            get { return GameState.MainMenu | GameState.OnMap; }
        }

        public override bool Logging {
            get { return true; }
        }

        public override string ToString() {
            // Shows the message object followed by the target id, for example "...:
            // [target_user_id:7]" for user 7.
            return string.Format("{0}: [target_user_id:{1}]", ProtoMessage, Msg.friendship_request_action.target_user_id);
        }
    }
}
