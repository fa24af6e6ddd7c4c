/*
 * Delivers a list of rooms of one type. Processing passes the list type and the rooms to the
 * service.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class RoomListEvent : ProtoEvent
	{
		private readonly pRoomListEvent _event;


		public RoomListEvent(pMessage message) : base(message)
		{
			if (message.room_list_event != null)
				this._event = message.room_list_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.ROOM_LIST_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessRoomListEvent(_event.type, _event.rooms);
		}

        public override string ToString()
        {
            // Only the room count is printed, not the rooms themselves, so even a long list gives
            // one short line.
            return string.Format("{0}: [type:{1}, count:{2}]", EventType, _event.type, _event.rooms.Count);
        }
    }
}
