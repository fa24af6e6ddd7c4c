/*
 * Holds the action-succeeded part of an incoming pMessage and turns Logging on. When processed, it
 * passes the action type to the service's action-succeeded handler, and ToString prints the same
 * converted type.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class ActionSucceededEvent : ProtoEvent
	{
		private readonly pActionSucceededEvent _event;

		public ActionSucceededEvent(pMessage message)
			: base(message)
		{
			if (message.action_succeeded_event != null)
			{
				_event = message.action_succeeded_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.ACTION_SUCCEEDED_EVENT; }
		}

		public override bool Logging
		{
			get { return true; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			// action_type is cast straight to pMessage.Type, the same enum that EventType returns.
			processEventService.ProcessActionSucceededEvent((pMessage.Type)_event.action_type);
		}

		public override string ToString()
		{
			return string.Format("ActionSucceededEvent. type: {0};", (pMessage.Type)_event.action_type);
		}
	}
}
