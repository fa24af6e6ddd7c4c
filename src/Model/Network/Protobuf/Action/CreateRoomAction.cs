/*
 * Wraps a caller-built pRoom in a create-room message for the main menu. The constructor stores
 * the room reference in pCreateRoomAction.room and attaches it to Msg, and ProtoMessage returns
 * that message.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action {
    public class CreateRoomAction : ProtoAction {
        public CreateRoomAction(pRoom room) {
            var pCreateRoomAction = new pCreateRoomAction() {
                room = room
            };
            Msg.create_room_action = pCreateRoomAction;
        }

        public override pMessage.Type ProtoActionType {
            get {
                return pMessage.Type.CREATE_ROOM_ACTION;
            }
        }

        protected override IExtensible ProtoMessage {
            get {
                return Msg.create_room_action;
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
            // Labels the text with the type tag rather than the message object. It reads the
            // room's id and name at call time, so any later edits to the same pRoom object show up
            // here.
            return string.Format("{0} [roomId: {1}; roomName:{2}]", 
                                 ProtoActionType, 
                                 Msg.create_room_action.room.id, 
                                 Msg.create_room_action.room.name);
        }
    }
}
