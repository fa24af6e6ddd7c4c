/*
 * Tells the client it was logged out from the server side. Processing passes only the reason to
 * the service, and the event is logged with that reason.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class RemoteLogoutEvent : ProtoEvent
	{
		/// <summary>
		/// Null unless the message includes the remote-logout payload.
		/// </summary>
		private readonly pRemoteLogoutEvent _event;


		public RemoteLogoutEvent(pMessage message) : base(message)
		{
			if (message.remote_logout_event != null)
				this._event = message.remote_logout_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.REMOTE_LOGOUT_EVENT; }
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessRemoteLogoutEvent(_event.reason);
		}

        public override string ToString()
        {
            return string.Format("{0}: reason:{1}", EventType, _event.reason);
        }
    }
}
