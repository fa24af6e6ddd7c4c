/*
 * Reports a failed chunk subscription. The service receives the event itself, and the logged line
 * shows the error code from the cached payload.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class SubscribeChunksFailedEvent : ProtoEvent
	{
        /// <summary>
        /// Set in the constructor only if the message holds the subscribe-failed payload, otherwise
        /// null.
        /// </summary>
        private readonly pSubscribeChunksFailedEvent _event;


		public SubscribeChunksFailedEvent(pMessage message) : base(message)
		{
			if (message.subscribe_chunks_failed_event != null)
				this._event = message.subscribe_chunks_failed_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.SUBSCRIBE_CHUNKS_FAILED_EVENT; }
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessSubscribeChunksFailedEvent(this);
        }

        public override string ToString()
        {
            return string.Format("{0}: [error_code:{1}]", EventType, _event.error_code);
        }
    }
}
