/*
 * Captures the block-entity-updated part of an incoming pMessage and passes its entity to the
 * service's block-entity-updated handler. It keeps the base Logging and ToString, and the field
 * stays null if the message lacks this part.
 */
using Planet.Service.Network;
using Planet.Tools;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class BlockEntityUpdatedEvent : ProtoEvent
	{
		private readonly pBlockEntityUpdatedEvent _event;

		public BlockEntityUpdatedEvent(pMessage message)
			: base(message)
		{
			if (message.block_entity_updated_event != null)
			{
				_event = message.block_entity_updated_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.BLOCK_ENTITY_UPDATED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessBlockEntityUpdatedEvent(_event.entity);
		}
	}
}
