/*
 * Reports a completed in-app purchase. Processing passes the receipt and product id to the
 * service, and both appear in the log line.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class PurchaseSucceededEvent : ProtoEvent
	{
		/// <summary>
		/// Null unless the message includes the purchase-succeeded payload; ProcessEvent and
		/// ToString both read from it.
		/// </summary>
		private readonly pInappSucceededEvent _event;

		public PurchaseSucceededEvent(pMessage message) : base(message)
		{
			if (message.inapp_succeeded_event != null)
				this._event = message.inapp_succeeded_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.INAPP_SUCCEEDED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessPurchaseSucceededEvent(_event.receipt, _event.inapp_id);
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override string ToString()
        {
            return string.Format("{0}: [receipt:{1}, productId:{2}]", EventType, _event.receipt, _event.inapp_id);
        }
    }
}
