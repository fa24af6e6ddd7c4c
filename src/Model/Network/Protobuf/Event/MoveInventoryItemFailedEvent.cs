/*
 * Captures the move-inventory-item-failed part of an incoming pMessage, turns Logging on, and
 * passes the event object itself to the service's move-failed handler. ToString prints the event
 * type and the payload's error code.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class MoveInventoryItemFailedEvent : ProtoEvent
	{
		private readonly pMoveInventoryItemFailedEvent _event;

		public MoveInventoryItemFailedEvent(pMessage message)
			: base(message)
		{
			if (message.move_inventory_item_failed_event != null)
			{
				_event = message.move_inventory_item_failed_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.MOVE_INVENTORY_ITEM_FAILED_EVENT; }
		}

		public override bool Logging
		{
			get { return true; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessMoveInventoryItemFailedEvent(this);
		}

		public override string ToString()
		{
			return string.Format("{0}: [error_code:{1}]", EventType, _event.error_code);
		}
	}
}
