/*
 * Reports a failed chunk unsubscription. The service receives the event itself, and the logged
 * line shows the error code from the cached payload.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class UnsubscribeChunksFailedEvent : ProtoEvent
	{
		/// <summary>
		/// Set in the constructor only if the message holds the unsubscribe-failed payload,
		/// otherwise null.
		/// </summary>
		private readonly pUnsubscribeChunksFailedEvent _event;


		public UnsubscribeChunksFailedEvent(pMessage message) : base(message)
		{
			if (message.unsubscribe_chunks_failed_event != null)
				this._event = message.unsubscribe_chunks_failed_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.UNSUBSCRIBE_CHUNKS_FAILED_EVENT; }
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessUnsubscribeChunksFailedEvent(this);
        }

        public override string ToString()
        {
            return string.Format("{0}: [error_code:{1}]", EventType, _event.error_code);
        }
    }
}
