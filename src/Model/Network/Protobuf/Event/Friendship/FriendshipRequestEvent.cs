/*
 * Captures the friendship-request part of an incoming pMessage and passes its source to the
 * service's friendship-request handler. Logging is on, and ToString prints the source via the
 * ConvertToString extension after the event type.
 */
using Planet.Service.Network;
using Planet.Tools.Extensions;
using protocol;

namespace Planet.Model.Network.Protobuf.Event.Friendship
{
	internal class FriendshipRequestEvent : ProtoEvent
	{
		private readonly pFriendshipRequestEvent _event;

		public FriendshipRequestEvent(pMessage message)
			: base(message)
		{
			pFriendshipRequestEvent friendshipRequestEvent = message.friendship_request_event;
			if (friendshipRequestEvent != null)
			{
				_event = friendshipRequestEvent;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.FRIENDSHIP_REQUEST_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessFriendshipRequestEvent(_event.source);
		}

		public override bool Logging
		{
			get { return true; }
		}

		public override string ToString()
		{
			return string.Format("{0}: [source:{1}]", EventType, _event.source.ConvertToString());
		}
	}
}
