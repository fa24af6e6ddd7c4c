/*
 * Reads the old_purchase_succeeded_event part of an incoming pMessage and passes its product_id to
 * the service's exchange-succeeded handler. Logging is on, and ToString labels the same product_id
 * as exchange_id.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class ExchangeSucceededEvent : ProtoEvent
	{
		private readonly pOldPurchaseSucceededEvent _event;

		public ExchangeSucceededEvent(pMessage message)
			: base(message)
		{
			if (message.old_purchase_succeeded_event != null)
			{
				_event = message.old_purchase_succeeded_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.OLD_PURCHASE_SUCCEEDED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessExchangeSucceededEvent(_event.product_id);
		}

		public override bool Logging
		{
			get { return true; }
		}

		public override string ToString()
		{
			return string.Format("{0}: [exchange_id:{1}]", EventType, _event.product_id);
		}
	}
}
