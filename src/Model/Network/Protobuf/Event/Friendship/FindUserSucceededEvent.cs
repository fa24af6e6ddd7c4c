/*
 * Captures the find-user-succeeded part of an incoming pMessage and passes its result collection
 * to the service's find-user handler. Logging is on, and ToString prints only how many users came
 * back, not the users themselves.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event.Friendship
{
	internal class FindUserSucceededEvent : ProtoEvent
	{
		private readonly pFindUserSucceededEvent _event;

		public FindUserSucceededEvent(pMessage message)
			: base(message)
		{
			pFindUserSucceededEvent findUserSucceededEvent = message.find_user_succeeded_event;
			if (findUserSucceededEvent != null)
			{
				_event = findUserSucceededEvent;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.FIND_USER_SUCCEEDED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessFindUserSucceededEvent(_event.result);
		}

		public override bool Logging
		{
			get { return true; }
		}

		public override string ToString()
		{
			return string.Format("{0}: [users count:{1}]", EventType, _event.result.Count);
		}
	}
}
