/*
 * Delivers shop data. Unlike most events here, it passes the whole payload object to the service
 * rather than selected fields.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class ShopDataEvent : ProtoEvent
	{
		/// <summary>
		/// Null when the message has no shop-data payload.
		/// </summary>
		private readonly pShopDataEvent _event;

		public ShopDataEvent(pMessage message) : base(message)
		{
			if (message.shop_data_event != null)
				this._event = message.shop_data_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.SHOP_DATA_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessShopDataEvent(_event);
		}
	}
}
