/*
 * Reports a rejected teleport. The service receives the event itself, and the logged line shows
 * the error code read from the cached payload.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class TeleportFailedEvent : ProtoEvent
	{
		/// <summary>
		/// Null unless the message includes the teleport-failed payload.
		/// </summary>
		private readonly pTeleportFailedEvent _event;

		public TeleportFailedEvent(pMessage message) : base(message)
		{
			if (message.teleport_failed_event != null)
				this._event = message.teleport_failed_event;
        }

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.TELEPORT_FAILED_EVENT; }
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
			processEventService.ProcessTeleportFailedEvent(this);
        }

        public override string ToString()
        {
            return string.Format("{0}: [error_code:{1}]", EventType, _event.error_code);
        }
    }
}
