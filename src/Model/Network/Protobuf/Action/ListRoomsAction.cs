/*
 * Builds a room-list request for the given pRoomListType and stores it in Msg.list_rooms_action,
 * which ProtoMessage returns. It may only be sent in GameState.MainMenu, and ToString prints the
 * message type followed by the list type.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    public class ListRoomsAction : ProtoAction
    {
        public ListRoomsAction(pRoomListType type)
        {
            Msg.list_rooms_action = new pListRoomsAction() { type = type };
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.LIST_ROOMS_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.list_rooms_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.MainMenu; }
        }

        public override string ToString()
        {
            return string.Format("{0} [type: {1}]", ProtoActionType, Msg.list_rooms_action.type);
        }
    }
}
