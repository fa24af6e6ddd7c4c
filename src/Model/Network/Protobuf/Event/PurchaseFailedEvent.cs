/*
 * Reports a failed in-app purchase. It caches no payload, passes itself to the service, and is
 * flagged for logging.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class PurchaseFailedEvent : ProtoEvent
	{
		public PurchaseFailedEvent(pMessage message) : base(message) { }

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.INAPP_FAILED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessPurchaseFailedEvent(this);
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override string ToString()
        {
            // Reads inapp_failed_event straight from the stored Message, giving the error code,
            // receipt and retry flag.
            return string.Format("{0}: [error:{1} receiptId:{2} shouldRetry:{3}]", EventType, Message.inapp_failed_event.error_code, Message.inapp_failed_event.receipt, Message.inapp_failed_event.should_retry);
        }
    }
}
