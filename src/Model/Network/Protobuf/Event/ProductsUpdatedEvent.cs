/*
 * Forwards the updated in-app product list to the service. The protocol calls these inapps, and
 * only the inapps collection is passed on.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class ProductsUpdatedEvent : ProtoEvent
	{
		/// <summary>
		/// Null unless the message includes the inapps payload.
		/// </summary>
		private readonly pInappsUpdatedEvent _event;

		public ProductsUpdatedEvent(pMessage message) : base(message)
		{
			if (message.inapps_updated_event != null)
				this._event = message.inapps_updated_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.INAPPS_UPDATED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessProductsUpdatedEvent(_event.inapps);
		}
	}
}
