/*
 * Reads the player_removed_event part of an incoming pMessage and reports PLAYER_REMOVED_EVENT as
 * its type. When processed, it passes user_id, cast to int, to the service's enemy-removed
 * handler.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class EnemyRemovedEvent : ProtoEvent
	{
		private readonly pPlayerRemovedEvent _event;

		public EnemyRemovedEvent(pMessage message)
			: base(message)
		{
			if (message.player_removed_event != null)
			{
				_event = message.player_removed_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.PLAYER_REMOVED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessEnemyRemovedEvent((int)_event.user_id);
		}
	}
}
