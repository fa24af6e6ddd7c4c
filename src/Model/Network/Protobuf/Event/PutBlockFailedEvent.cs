/*
 * Reports a rejected block placement. The service receives the event itself, and the logged line
 * shows the error code taken from the cached payload.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class PutBlockFailedEvent : ProtoEvent
	{
		/// <summary>
		/// Null when the message carries no put-block-failed payload; ToString reads error_code
		/// from it.
		/// </summary>
		readonly pPutBlockFailedEvent _event;


		public PutBlockFailedEvent(pMessage message) : base(message)
		{
			if (message.put_block_failed_event != null)
				this._event = message.put_block_failed_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.PUT_BLOCK_FAILED_EVENT; }
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessPutBlockFailedEvent(this);
		}

        public override string ToString()
        {
            return string.Format("{0}: [error_code:{1}]", EventType, _event.error_code);
        }
    }
}
