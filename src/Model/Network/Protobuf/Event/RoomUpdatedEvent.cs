/*
 * Delivers one updated room. Processing passes the room to the service, and the logged line shows
 * its game mode, maximum bonus chunks and bonus-chunk scan radius.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class RoomUpdatedEvent : ProtoEvent
	{
		/// <summary>
		/// Null when the message has no room-updated payload; ProcessEvent and ToString both read
		/// room from it.
		/// </summary>
		private readonly pRoomUpdatedEvent _event;


		public RoomUpdatedEvent(pMessage message) : base(message)
		{
			if (message.room_updated_event != null)
				this._event = message.room_updated_event;
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override pMessage.Type EventType
		{
			get { return pMessage.Type.ROOM_UPDATED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessRoomUpdatedEvent(_event.room);
        }

        public override string ToString()
        {
            return string.Format("{0}: [game_mode: {1}, max_bonus_chunks: {2}, bonus_chunks_scan_radius: {3}]", EventType, _event.room.game_mode, _event.room.max_bonus_chunks, _event.room.bonus_chunks_scan_radius);
        }
    }
}
