/*
 * Stores the nickname-corrected part of an incoming pMessage as is and passes its old and new
 * values to the service's nickname-corrected handler. It sits in its own namespace and imports the
 * event namespace for its ProtoEvent base.
 */
using Planet.Model.Network.Protobuf.Event;
using Planet.Service.Network;
using protocol;

namespace Planet.Network.Protobuf.Event
{
	internal class NicknameCorrectedEvent : ProtoEvent
	{
		private readonly pNicknameCorrectedEvent _event;

		public NicknameCorrectedEvent(pMessage message)
			: base(message)
		{
			_event = message.nickname_corrected_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.NICKNAME_CORRECTED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessNicknameCorrectedEvent(_event.old_value, _event.new_value);
		}
	}
}
