/*
 * Reports a rejected block use. The service receives the event itself, and the logged line shows
 * the error code taken from the cached payload.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class UseBlockFailedEvent : ProtoEvent
	{
		/// <summary>
		/// Null when the message carries no use-block-failed payload.
		/// </summary>
		private readonly pUseBlockFailedEvent _event;

		public UseBlockFailedEvent(pMessage message) : base(message)
		{
			if (message.use_block_failed_event != null)
				this._event = message.use_block_failed_event;
        }

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.USE_BLOCK_FAILED_EVENT; }
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
			processEventService.ProcessUseBlockFailedEvent(this);
        }

        public override string ToString()
        {
            return string.Format("{0}: [error_code:{1}]", EventType, _event.error_code);
        }
    }
}
