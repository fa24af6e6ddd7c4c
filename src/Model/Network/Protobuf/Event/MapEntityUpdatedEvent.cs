/*
 * Captures the map-entity-updated part of an incoming pMessage, writes its own log line under the
 * Events component, then hands the whole payload to the service's map-entity-updated handler.
 * ToString reports the entity id, type, world position, source entity id and whether item_entity
 * is null.
 */
using Planet.Model.Map;
using Planet.Service.Network;
using Planet.Tools;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class MapEntityUpdatedEvent : ProtoEvent
	{
		private readonly pMapEntityUpdatedEvent _event;

		public MapEntityUpdatedEvent(pMessage message)
			: base(message)
		{
			if (message.map_entity_updated_event != null)
			{
				_event = message.map_entity_updated_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.MAP_ENTITY_UPDATED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			// ToString is passed as a method group rather than a built string, so formatting
			// happens only if the logger invokes it.
			SLogger.Log(SLogger.LogComponents.Events, ToString);

			processEventService.ProcessMapEntityUpdatedEvent(_event);
		}

		public override string ToString()
		{
			return string.Format(
				"[MapEntityUpdatedEvent] entity_id: {0} type: {1} position: {2} source_entity_id: {3} _event.entity.item_entity is null: {4}",
				_event.entity.entity_id, _event.entity.type, Chunk.ToWorldPosition(_event.entity.position), _event.source_entity_id,
				_event.entity.item_entity == null);
		}
	}
}
