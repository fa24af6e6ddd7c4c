/*
 * Captures the login-succeeded part of an incoming pMessage, turns Logging on, and hands the whole
 * payload to the service's login-succeeded handler. ToString is left to the base class.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class LoginSucceeded : ProtoEvent
	{
		private readonly pLoginSucceededEvent _event;

		public LoginSucceeded(pMessage message)
			: base(message)
		{
			if (message.login_succeeded_event != null)
			{
				_event = message.login_succeeded_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.LOGIN_SUCCEEDED_EVENT; }
		}

		public override bool Logging
		{
      get { return true; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessLoginSucceeded(_event);
		}
	}
}
