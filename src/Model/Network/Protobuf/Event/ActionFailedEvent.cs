/*
 * Wraps the action-failed part of an incoming pMessage and turns Logging on. When processed, it
 * hands the action type and error code to the service's action-failed handler, passing true as the
 * third argument.
 */
using Planet.Service.Network;
using Planet.Tools;
using protocol;
using System;

namespace Planet.Model.Network.Protobuf.Event
{
	public class ActionFailedEvent : ProtoEvent
	{
		private readonly pActionFailedEvent _event;

		public ActionFailedEvent(pMessage message)
			: base(message)
		{
			if (message.action_failed_event != null)
			{
				_event = message.action_failed_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.ACTION_FAILED_EVENT; }
		}

		public override bool Logging
		{
			get { return true; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessActionFailedEvent(_event.action_type, _event.error_code, true);
		}

		public override string ToString()
		{
			// The action type goes through its string form into Enum.Parse, so the log names it as
			// a pMessage.Type.
			return String.Format("{0}: [error_code:{1}, action_type:{2}]", EventType, _event.error_code,
				(pMessage.Type)Enum.Parse(typeof(pMessage.Type), _event.action_type.ToString()));
		}
	}
}
