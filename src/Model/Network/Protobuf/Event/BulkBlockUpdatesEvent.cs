/*
 * Captures the bulk-block-updates part of an incoming pMessage and passes its chunk position and
 * is_stopped flag to the service's bulk-block-updates handler. Nothing beyond EventType and
 * ProcessEvent is overridden.
 */
using Planet.Service.Network;
using Planet.Tools;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class BulkBlockUpdatesEvent : ProtoEvent
	{
		private readonly pBulkBlockUpdatesEvent _event;

		public BulkBlockUpdatesEvent(pMessage message)
			: base(message)
		{
			if (message.bulk_block_updates_event != null)
			{
				_event = message.bulk_block_updates_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.BULK_BLOCK_UPDATES_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessBulkBlockUpdatesEvent(_event.chunk_position, _event.is_stopped);
		}
	}
}
