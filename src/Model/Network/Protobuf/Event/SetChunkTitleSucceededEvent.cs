/*
 * Marks a successful chunk title change. It reads nothing from the message, and processing calls
 * the service with no arguments.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class SetChunkTitleSucceededEvent : ProtoEvent
	{
		public SetChunkTitleSucceededEvent(pMessage message) : base(message) { }

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.SET_CHUNK_TITLE_SUCCEEDED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessSetChunkTitleSucceededEvent();
		}
	}
}
