/*
 * Captures the login-failed part of an incoming pMessage, turns Logging on, and passes the event
 * object itself to the service's login-failed handler. ToString prints the event type and the
 * payload's error code.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class LoginFailed : ProtoEvent
	{
		private readonly pLoginFailedEvent _event;

		public LoginFailed(pMessage message)
			: base(message)
		{
			if (message.login_failed_event != null)
			{
				_event = message.login_failed_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.LOGIN_FAILED_EVENT; }
		}

		public override bool Logging
		{
      get { return true; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessLoginFailed(this);
		}

		public override string ToString()
		{
			return string.Format("{0}: [error_code:{1}]", EventType, _event.error_code);
		}
	}
}
