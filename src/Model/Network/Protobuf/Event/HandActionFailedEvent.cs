/*
 * Captures the hand-action-failed part of an incoming pMessage, turns Logging on, and passes the
 * event object itself to the service's hand-action-failed handler. ToString prints the event type
 * and the payload's error code.
 */
using System;
using Planet.Service.Network;
using Planet.Tools;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class HandActionFailedEvent : ProtoEvent
	{
		private readonly pHandActionFailedEvent _event;

		public HandActionFailedEvent(pMessage message)
			: base(message)
		{
			if (message.hand_action_failed_event != null)
			{
				_event = message.hand_action_failed_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.HAND_ACTION_FAILED_EVENT; }
		}

		public override bool Logging
		{
			get { return true; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessHandActionFailedEvent(this);
		}

		public override string ToString()
		{
			return String.Format("{0}: [error_code:{1}]", EventType, _event.error_code);
		}
	}
}
