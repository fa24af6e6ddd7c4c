/*
 * Asks to end a friendship with one user, from the main menu or on the map. The constructor stores
 * userId as friend_id in a pCancelFriendshipAction attached to Msg, ProtoMessage returns it under
 * CANCEL_FRIENDSHIP_ACTION, and Logging reports true.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action.Friendship {
    public class CancelFriendshipAction : ProtoAction {
        public CancelFriendshipAction(long userId) {
            var cancelFriendshipAction = new pCancelFriendshipAction {
                friend_id = userId
            };

            Msg.cancel_friendship_action = cancelFriendshipAction;
        }

        public override pMessage.Type ProtoActionType {
            get { return pMessage.Type.CANCEL_FRIENDSHIP_ACTION; }
        }

        protected override IExtensible ProtoMessage {
            get { return Msg.cancel_friendship_action; }
        }

        public override GameState RequiredGameState {
            get { return GameState.MainMenu | GameState.OnMap; }
        }

        public override bool Logging {
            get { return true; }
        }
    }
}
