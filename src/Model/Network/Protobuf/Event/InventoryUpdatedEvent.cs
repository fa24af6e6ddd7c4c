/*
 * Captures the inventory-updated part of an incoming pMessage and passes the slot, its item stack
 * and the breaking_happened flag to the service's inventory-updated handler. Logging and ToString
 * stay as in the base.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class InventoryUpdatedEvent : ProtoEvent
	{
		private readonly pInventoryUpdatedEvent _event;

		public InventoryUpdatedEvent(pMessage message)
			: base(message)
		{
			if (message.inventory_updated_event != null)
			{
				_event = message.inventory_updated_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.INVENTORY_UPDATED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessInventoryUpdatedEvent(_event.slot, _event.item_stack, _event.breaking_happened);
		}
	}
}
