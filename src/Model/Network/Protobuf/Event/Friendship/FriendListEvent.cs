/*
 * Captures the friend-list part of an incoming pMessage and passes its list to the service's
 * friend-list handler. Logging is on, but ToString prints only the event type, so the list
 * contents do not appear in that string.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event.Friendship
{
	internal class FriendListEvent : ProtoEvent
	{
		private readonly pFriendListEvent _event;

		public FriendListEvent(pMessage message)
			: base(message)
		{
			pFriendListEvent friendListEvent = message.friend_list_event;
			if (friendListEvent != null)
			{
				_event = friendListEvent;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.FRIEND_LIST_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessFriendListEvent(_event.list);
		}

		public override bool Logging
		{
			get { return true; }
		}

		public override string ToString()
		{
			return string.Format("{0}", EventType);
		}
	}
}
