/*
 * Captures the friendship-cancelled part of an incoming pMessage and passes its source to the
 * service's friendship-cancelled handler. Logging is on, and ToString formats the source with the
 * ConvertToString extension, as the request and reply events do.
 */
using Planet.Service.Network;
using Planet.Tools.Extensions;
using protocol;

namespace Planet.Model.Network.Protobuf.Event.Friendship
{
	internal class FriendshipCancelledEvent : ProtoEvent
	{
		private readonly pFriendshipCancelledEvent _event;

		public FriendshipCancelledEvent(pMessage message)
			: base(message)
		{
			pFriendshipCancelledEvent friendshipCancelledEvent = message.friendship_cancelled_event;
			if (friendshipCancelledEvent != null)
			{
				_event = friendshipCancelledEvent;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.FRIENDSHIP_CANCELLED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessFriendshipCancelledEvent(_event.source);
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
