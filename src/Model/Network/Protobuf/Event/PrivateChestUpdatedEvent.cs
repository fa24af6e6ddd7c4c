/*
 * Reports a change to one private chest slot. Processing passes the slot index and the item stack
 * now in it to the service.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class PrivateChestUpdatedEvent : ProtoEvent
	{
		/// <summary>
		/// Null when the message lacks the private-chest payload.
		/// </summary>
		private readonly pPrivateChestUpdatedEvent _event;

		public PrivateChestUpdatedEvent(pMessage message) : base(message)
		{
			if (message.private_chest_updated_event != null)
				this._event = message.private_chest_updated_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.PRIVATE_CHEST_UPDATED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessPrivateChestUpdatedEvent(_event.slot, _event.item_stack);
		}
	}
}
