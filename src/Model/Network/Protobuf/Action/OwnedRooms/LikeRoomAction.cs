/*
 * Sends a like for one room by id while on the map. The constructor stores roomId in a
 * pLikeRoomAction on Msg, and ProtoMessage returns it under LIKE_ROOM_ACTION; there is no Logging
 * or ToString override.
 */
using Planet.Enums;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action.OwnedRooms {
    class LikeRoomAction : ProtoAction {
        public LikeRoomAction(long roomId) {
            var pLikeRoomAction = new pLikeRoomAction { room_id = roomId };
            Msg.like_room_action = pLikeRoomAction;
        }

        public override pMessage.Type ProtoActionType {
            get {
                return pMessage.Type.LIKE_ROOM_ACTION;
            }
        }

        protected override IExtensible ProtoMessage {
            get {
                return Msg.like_room_action;
            }
        }

        public override GameState RequiredGameState {
            get {
                return GameState.OnMap;
            }
        }
    }
}
