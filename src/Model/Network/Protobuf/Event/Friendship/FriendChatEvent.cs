/*
 * Captures the friend-chat part of an incoming pMessage and, when processed, passes the source
 * user id and the message text to the service's friend-chat handler. It keeps the base Logging and
 * ToString.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event.Friendship
{
	internal class FriendChatEvent : ProtoEvent
	{
		private readonly pFriendChatEvent _event;

		public FriendChatEvent(pMessage message)
			: base(message)
		{
			pFriendChatEvent friendChatEvent = message.friend_chat_event;
			if (friendChatEvent != null)
			{
				_event = friendChatEvent;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.FRIEND_CHAT_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessFriendChatEvent(_event.source_user_id, _event.message);
		}
	}
}
