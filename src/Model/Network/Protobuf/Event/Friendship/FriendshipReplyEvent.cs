/*
 * Captures the friendship-reply part of an incoming pMessage and passes its source together with
 * the is_accepted flag to the service's friendship-reply handler. Logging is on, and ToString
 * prints the source through ConvertToString next to that flag.
 */
using Planet.Service.Network;
using Planet.Tools.Extensions;
using protocol;

namespace Planet.Model.Network.Protobuf.Event.Friendship
{
	internal class FriendshipReplyEvent : ProtoEvent
	{
		private readonly pFriendshipReplyEvent _event;

		public FriendshipReplyEvent(pMessage message)
			: base(message)
		{
			pFriendshipReplyEvent friendshipReplyEvent = message.friendship_reply_event;
			if (friendshipReplyEvent != null)
			{
				_event = friendshipReplyEvent;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.FRIENDSHIP_REPLY_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessFriendshipReplyEvent(_event.source, _event.is_accepted);
		}

		public override bool Logging
		{
			get { return true; }
		}

		public override string ToString()
		{
			return string.Format("{0}: [source:{1}; isAccepted:{2}]", EventType, _event.source.ConvertToString(), _event.is_accepted);
		}
	}
}
