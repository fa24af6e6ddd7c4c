/*
 * Asks to delete a room by id from the main menu. The constructor puts roomId into a
 * pDeleteRoomAction attached to Msg, ProtoMessage returns that message under DELETE_ROOM_ACTION,
 * and Logging reports true.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action {
    public class DeleteRoomAction : ProtoAction {
        public DeleteRoomAction(long roomId) {
            var pDeleteRoomAction = new pDeleteRoomAction() {
                    room_id = roomId
            };
            Msg.delete_room_action = pDeleteRoomAction;
        }

        public override pMessage.Type ProtoActionType {
            get {
                return pMessage.Type.DELETE_ROOM_ACTION;
            }
        }

        protected override IExtensible ProtoMessage {
            get {
                return Msg.delete_room_action;
            }
        }

        public override GameState RequiredGameState {
            get {
                return GameState.MainMenu;
            }
        }

        public override bool Logging {
            get {
                return true;
            }
        }

        public override string ToString()
        {
            // Shows the type tag and the room id, for example "DELETE_ROOM_ACTION [roomId: 42]"
            // for room 42.
            return string.Format("{0} [roomId: {1}]",
                                 ProtoActionType,
                                 Msg.delete_room_action.room_id);
        }
    }
}
