/*
 * Captures the join-map-failed part of an incoming pMessage, turns Logging on, and passes the
 * event object itself to the service's join-map-failed handler. ToString prints the event type
 * with the payload's error code.
 */
using System;
using Planet.Service.Network;
using Planet.Tools;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class JoinMapFailed : ProtoEvent
	{
		private readonly pJoinMapFailedEvent _event;

		public JoinMapFailed(pMessage message)
			: base(message)
		{
			if (message.join_map_failed_event != null)
			{
				_event = message.join_map_failed_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.JOIN_MAP_FAILED_EVENT; }
		}

		public override bool Logging
		{
      get { return true; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessJoinMapFailed(this);
		}

		public override string ToString()
		{
			return String.Format("{0}: [error_code:{1}]", EventType, _event.error_code);
		}
	}
}
