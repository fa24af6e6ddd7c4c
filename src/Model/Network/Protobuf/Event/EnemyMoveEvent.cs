/*
 * Handles a player-move message as an enemy move: it reads the player_move_event part and reports
 * PLAYER_MOVE_EVENT as its type and EnemyActivity as its task type. When processed, it passes the
 * user id, position, is_instant flag and move type to the service's enemy-move handler.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using Planet.Tools.Map;
using UnityEngine;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class EnemyMoveEvent : ProtoEvent
	{
		private readonly pPlayerMoveEvent _event;

		public EnemyMoveEvent(pMessage message)
			: base(message)
		{
			if (message.player_move_event != null)
			{
				_event = message.player_move_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.PLAYER_MOVE_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessEnemyMoveEvent(_event.user_id, _event.player_position, _event.is_instant, _event.type);
		}

		public override TaskType TaskType
		{
			get { return TaskType.EnemyActivity; }
		}

		public override string ToString()
		{
			// Chunk x and z become a Vector2i and the in-chunk x, y and z a Vector3, so the log
			// shows both levels of the position.
			return string.Format("{0}: [player_id:{1}; chunk_position:{2}; position_in_chunk:{3}; is_instant:{4}]", EventType,
				_event.user_id,
				new Vector2i(_event.player_position.chunk_position.x, _event.player_position.chunk_position.z),
				new Vector3(_event.player_position.x, _event.player_position.y, _event.player_position.z),
				_event.is_instant);
		}
	}
}
