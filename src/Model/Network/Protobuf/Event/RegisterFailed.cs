/*
 * Reports a failed registration. The service receives the event itself, and the log line lists the
 * error code and the server's suggested nicknames.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class RegisterFailed : ProtoEvent
	{
		private readonly pRegisterFailedEvent _event;


		public RegisterFailed(pMessage message) : base(message)
		{
			if (message.register_failed_event != null)
				this._event = message.register_failed_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.REGISTER_FAILED_EVENT; }
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessRegisterFailed(this);
		}

        public override string ToString()
        {
            // Suggestions "a" and "b" print as "a ; b"; an empty list prints nothing after the
            // label.
            return string.Format("{0}: [error_code:{1}, suggested_nicknames:{2}]", EventType, _event.error_code, string.Join(" ; ", _event.suggested_nicknames.ToArray()));
        }
    }
}
