/*
 * Reports a failed session restore. The service receives the event itself, and the logged line
 * shows the error code from the cached payload.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class RestoreSessionFailedEvent : ProtoEvent
	{
		/// <summary>
		/// Set in the constructor only if the message holds the restore-failed payload, otherwise
		/// null.
		/// </summary>
		private readonly pRestoreUserSessionFailedEvent _event;


		public RestoreSessionFailedEvent(pMessage message) : base(message)
		{
			if (message.restore_user_session_failed_event != null)
				this._event = message.restore_user_session_failed_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.RESTORE_USER_SESSION_FAILED_EVENT; }
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessRestoreSessionFailedEvent(this);
        }

        public override string ToString()
        {
            return string.Format("{0}: [error_code:{1}]", EventType, _event.error_code);
        }
    }
}
