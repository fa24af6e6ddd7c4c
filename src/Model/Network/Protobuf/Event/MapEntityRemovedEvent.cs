/*
 * Captures the map-entity-removed part of an incoming pMessage and, when processed, uses
 * consumer_id to decide which service handler gets the entity id. ToString prints the entity id
 * and consumer id.
 */
using Planet.Service.Network;
using Planet.Tools;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class MapEntityRemovedEvent : ProtoEvent
	{
		private readonly pMapEntityRemovedEvent _event;

		public MapEntityRemovedEvent(pMessage message)
			: base(message)
		{
			if (message.map_entity_removed_event != null)
			{
				_event = message.map_entity_removed_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.MAP_ENTITY_REMOVED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			// A nonzero consumer_id, such as 42, sends the entity id to the pickup handler along
			// with that consumer; zero means a plain removal.
			if (_event.consumer_id != 0)
			{
				processEventService.ProcessItemPickedUpEvent(_event.id, _event.consumer_id);
			}
			else
			{
				processEventService.ProcessMapEntityRemovedEvent(_event.id);
			}
		}

		public override string ToString()
		{
			return "MapEntityRemovedEvent id: " + _event.id + "; player_id: " + _event.consumer_id;
		}
	}
}
