/*
 * Keeps only the is_room_accessible flag from the map-left part of an incoming pMessage and passes
 * it to the service's map-left handler. The flag stays false when that part is absent, and Logging
 * is on.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class MapLeftEvent : ProtoEvent
	{
		private readonly bool _isRoomAccessible;

		public MapLeftEvent(pMessage message)
			: base(message)
		{
			if (message.map_left_event != null)
			{
				_isRoomAccessible = message.map_left_event.is_room_accessible;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.MAP_LEFT_EVENT; }
		}

		public override bool Logging
		{
	    get { return true; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessMapLeftEvent(_isRoomAccessible);
		}
	}
}
