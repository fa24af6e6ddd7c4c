/*
 * Stands for a failed map leave. It reads no payload and passes the event object itself to the
 * service's leave-map-failed handler.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class LeaveMapFailed : ProtoEvent
	{
		public LeaveMapFailed(pMessage message)
			: base(message)
		{
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.LEAVE_MAP_FAILED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessLeaveMapFailed(this);
		}
	}
}
