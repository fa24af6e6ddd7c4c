/*
 * Represents a block-entity-closed message that carries no payload. Processing calls the service's
 * entity-closed handler with no arguments, Logging is on, and ToString prints only the event type
 * name.
 */
using Planet.Service.Network;
using Planet.Tools;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class BlockEntityClosedEvent : ProtoEvent
	{
		public BlockEntityClosedEvent(pMessage message)
			: base(message)
		{ }

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.BLOCK_ENTITY_CLOSED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessEntityClosedEvent();
		}

		public override bool Logging
		{
			get { return true; }
		}

		public override string ToString()
		{
			return EventType.ToString();
		}
	}
}
