/*
 * Reports a restored session. Processing passes the user account, the on-map flag and the session
 * secret to the service, and the event is flagged for logging.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class RestoreSessionSucceededEvent : ProtoEvent
	{
        private readonly pRestoreUserSessionSucceededEvent _event;

		public RestoreSessionSucceededEvent(pMessage message) : base(message)
		{
			if (message.restore_user_session_succeeded_event != null)
				this._event = message.restore_user_session_succeeded_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.RESTORE_USER_SESSION_SUCCEEDED_EVENT; }
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessRestoreSessionSucceededEvent(_event.user_account, _event.is_on_map, _event.session_secret);
        }

        public override string ToString()
        {
            // The log line carries user_id and is_on_map only; session_secret is left out of it.
            return string.Format("{0}: [user_id:{1}, is_on_map:{2}]", EventType, _event.user_account.user_id, _event.is_on_map);
        }
    }
}
