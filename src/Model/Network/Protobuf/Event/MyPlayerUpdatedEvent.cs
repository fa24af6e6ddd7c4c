/*
 * Captures the my-player-updated part of an incoming pMessage and passes its player record to the
 * service's my-player-updated handler. Logging and ToString are left to the base.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class MyPlayerUpdatedEvent : ProtoEvent
	{
		private readonly pMyPlayerUpdatedEvent _event;

		public MyPlayerUpdatedEvent(pMessage message)
			: base(message)
		{
			if (message.my_player_updated_event != null)
			{
				_event = message.my_player_updated_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.MY_PLAYER_UPDATED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessMyPlayerUpdatedEvent(_event.player);
		}
	}
}
