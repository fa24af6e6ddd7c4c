/*
 * Reports a rejected chunk title. The service receives the event itself, and the event keeps the
 * base default of no logging.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class SetChunkTitleFailedEvent : ProtoEvent
	{
		private readonly pSetChunkTitleFailedEvent _event;


		public SetChunkTitleFailedEvent(pMessage message) : base(message)
		{
			if (message.set_chunk_title_failed_event != null)
				this._event = message.set_chunk_title_failed_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.SET_CHUNK_TITLE_FAILED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessSetChunkTitleFailedEvent(this);
        }

        public override string ToString()
        {
            // Uses a fixed class name instead of EventType, so this text has a different shape
            // from the other events' ToString output.
            return "SetChunkTitleFailedEvent. Error code: " + _event.error_code;
        }
    }
}
