/*
 * Sends an edited room from the main menu. The constructor stores the caller's pRoom reference in
 * a pEditRoomAction attached to Msg, and ProtoMessage returns that message under EDIT_ROOM_ACTION.
 * There is no ToString or Logging override.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action {
    public class EditRoomAction : ProtoAction {
        public EditRoomAction(pRoom room) {
            var pEditRoomAction = new pEditRoomAction() {
                room = room
            };
            Msg.edit_room_action = pEditRoomAction;
        }

        public override pMessage.Type ProtoActionType {
            get {
                return pMessage.Type.EDIT_ROOM_ACTION;
            }
        }

        protected override IExtensible ProtoMessage {
            get {
                return Msg.edit_room_action;
            }
        }

        public override GameState RequiredGameState {
            get {
                return GameState.MainMenu;
            }
        }
    }
}
