/*
 * Stands for a failed exchange, reported as OLD_PURCHASE_FAILED_EVENT. It reads no payload and
 * passes the event object itself to the service's exchange-failed handler.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class ExchangeFailedEvent : ProtoEvent
	{
		public ExchangeFailedEvent(pMessage message)
			: base(message)
		{ }

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.OLD_PURCHASE_FAILED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessExchangeFailedEvent(this);
		}
	}
}
