/*
 * Carries a failed item pickup. Processing passes the whole event to the service, and ToString
 * reports the entity id and error code from the cached payload.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class PickItemFailedEvent : ProtoEvent
	{
		/// <summary>
		/// Set only when the message holds the pickup-failure payload, otherwise null.
		/// </summary>
		private readonly pPickItemFailedEvent _event;


		public PickItemFailedEvent(pMessage message) : base(message)
		{
			if (message.pick_item_failed_event != null)
				this._event = message.pick_item_failed_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.PICK_ITEM_FAILED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessItemPickUpFailedEvent(this);
		}

		public override string ToString()
		{
			return string.Format("{0} [id: {1}, error: {2}]", EventType, _event.entity_id, _event.error_code);
		}
	}
}
