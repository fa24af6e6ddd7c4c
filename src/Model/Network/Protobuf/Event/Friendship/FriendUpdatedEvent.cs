/*
 * Captures the friend-updated part of an incoming pMessage and passes the friend record and its
 * show_alert flag to the service's friend-updated handler. Logging and ToString stay as in the
 * base.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event.Friendship
{
	internal class FriendUpdatedEvent : ProtoEvent
	{
		private readonly pFriendUpdatedEvent _event;

		public FriendUpdatedEvent(pMessage message)
			: base(message)
		{
			pFriendUpdatedEvent friendUpdatedEvent = message.friend_updated_event;
			if (friendUpdatedEvent != null)
			{
				_event = friendUpdatedEvent;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.FRIEND_UPDATED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessFriendUpdatedEvent(_event.friend, _event.show_alert);
		}
	}
}
