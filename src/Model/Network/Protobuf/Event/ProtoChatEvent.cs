/*
 * Delivers an incoming chat line. Processing passes its source and message text to the service,
 * and the class keeps the base priority and logging defaults.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class ProtoChatEvent : ProtoEvent
	{
		private readonly pChatEvent _event;

		public ProtoChatEvent(pMessage message) : base(message)
		{
			if (message.chat_event != null)
				this._event = message.chat_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.CHAT_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessProtoChatEvent(_event.source, _event.message);
		}
	}
}
