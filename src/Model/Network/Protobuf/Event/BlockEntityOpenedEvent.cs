/*
 * Captures the block-entity-opened part of an incoming pMessage and, when processed, passes its
 * block_entity to the service's block-entity-opened handler. Logging is on, and ToString prints
 * the event type with that entity's type field.
 */
using Planet.Enums;
using Planet.Service.Network;
using protocol;
using System;

namespace Planet.Model.Network.Protobuf.Event
{
	public class BlockEntityOpenedEvent : ProtoEvent
	{
		private readonly pBlockEntityOpenedEvent _event;

		public BlockEntityOpenedEvent(pMessage message)
			: base(message)
		{
			if (message.block_entity_opened_event != null)
			{
				_event = message.block_entity_opened_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.BLOCK_ENTITY_OPENED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessBlockEntityOpenedEvent(_event.block_entity);
		}

		public override bool Logging
		{
			get { return true; }
		}

		public override string ToString()
		{
			return string.Format("{0}: [type: {1}]", EventType, _event.block_entity.type);
		}
	}
}
