/*
 * Searches for a user by nickname from the main menu or on the map. The constructor places the
 * nickname string in a pFindUserAction attached to Msg, ProtoMessage returns it under
 * FIND_USER_ACTION, and Logging reports true.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action.Friendship {
    public class FindUserAction : ProtoAction {
        public FindUserAction(string nickname) {
            var userAction = new pFindUserAction {
                nickname = nickname
            };

            Msg.find_user_action = userAction;
        }

        public override pMessage.Type ProtoActionType {
            get { return pMessage.Type.FIND_USER_ACTION; }
        }

        protected override IExtensible ProtoMessage {
            get { return Msg.find_user_action; }
        }

        public override GameState RequiredGameState {
            get { return GameState.MainMenu | GameState.OnMap; }
        }

        public override bool Logging {
            get { return true; }
        }

        public override string ToString() {
            // Prints the nickname exactly as passed, for example "[nickname:player1]".
            return string.Format("{0}: [nickname:{1}]", ProtoMessage, Msg.find_user_action.nickname);
        }
    }
}
