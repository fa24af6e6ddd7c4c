/*
 * Captures the entity-damaged part of an incoming pMessage and forwards its entity id, attacker
 * id, fatal flag and damage type to the service's entity-damaged handler. ToString prints the same
 * four fields after the event type, and the base Logging is kept.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class EntityDamagedEvent : ProtoEvent
	{
		private readonly pEntityDamagedEvent _event;

		public EntityDamagedEvent(pMessage message)
			: base(message)
		{
			if (message.entity_damaged_event != null)
			{
				_event = message.entity_damaged_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.ENTITY_DAMAGED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessEntityDamagedEvent(_event.entity_id, _event.attacker_id, _event.isFatal, _event.damage_type);
		}

		public override string ToString()
		{
			return string.Format("{0}: [entity_id:{1}, attacker_id:{2}, isFatal:{3}, damageType:{4}]", EventType,
				_event.entity_id, _event.attacker_id, _event.isFatal, _event.damage_type);
		}
	}
}
