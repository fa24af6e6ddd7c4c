/*
 * Reports whether the portal is available. Only the is_available flag reaches the service, and the
 * event is logged with that flag.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class PortalStatusEvent : ProtoEvent
	{
		/// <summary>
		/// Null when the message has no portal-status payload; both ProcessEvent and ToString read
		/// from it.
		/// </summary>
		private readonly pPortalStatusEvent _event;

		public PortalStatusEvent(pMessage message) : base(message)
		{
			if (message.portal_status_event != null)
				this._event = message.portal_status_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.PORTAL_STATUS_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessPortalStatusEvent(_event.is_available);
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override string ToString()
        {
            return string.Format("{0}: [is_available: {1}]", EventType, _event.is_available);
        }
    }
}
