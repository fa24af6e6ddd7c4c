/*
 * Delivers the server's list of players. Processing forwards only the players collection from the
 * payload to the service.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class PlayerListEvent : ProtoEvent
	{
		/// <summary>
		/// Null unless the message includes the player-list payload.
		/// </summary>
		private readonly pPlayerListEvent _event;

		public PlayerListEvent(pMessage message) : base(message)
		{
			if (message.player_list_event != null)
				this._event = message.player_list_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.PLAYER_LIST_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessPlayerListEvent(_event.players);
		}
	}
}
