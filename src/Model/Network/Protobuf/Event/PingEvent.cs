/*
 * Signals a server ping with no payload. It overrides the priority to Normal instead of the base
 * MainThread default, and processing calls the service with no arguments.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class PingEvent : ProtoEvent
	{
		public PingEvent(pMessage message) : base(message) { }

		public override Priority EventPriority
		{
			get { return global::Planet.Enums.Thread.Priority.Normal; }
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.PING_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessPingEvent();
		}
	}
}
