/*
 * Turns a server player update into an EnemyInfo for the event service. Optional protocol fields
 * map to null or default values, so absent data can be told apart from false or zero.
 */
using Planet.Model.Network.Multiplayer;
using Planet.Service.Network;
using Planet.Tools.Extensions;
using protocol;
using UnityEngine;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class PlayerUpdatedEvent : ProtoEvent
	{
		private readonly pPlayerUpdatedEvent _event;

		public PlayerUpdatedEvent(pMessage message) : base(message)
		{
			if (message.player_updated_event != null)
				this._event = message.player_updated_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.PLAYER_UPDATED_EVENT; }
		}

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            // Keeps its default position and rotation when the update carries no position.
            var mpPosition = new EnemyPosition();

            if (_event.player.position != null)
            {
                mpPosition.Position = _event.player.position;
                // Yaw is scaled by a fixed factor into the Y angle; a yaw of 64 gives about 89.95.
                mpPosition.Rotation = new Vector3(0f, _event.player.position.yaw * 1.4055399f, 0f);
            }

            // When health is specified, Alive is health > 0, so health 0 gives false. An
            // unspecified health, nickname or burning flag gives null.
            var enemyInfo = new EnemyInfo
            {
                Id = _event.player.user.id,
                Name = _event.player.user.nicknameSpecified ? _event.player.user.nickname : null,
                MpPosition = mpPosition,
                Alive = _event.player.healthSpecified ? (bool?)(_event.player.health > 0) : null,
                IsBurning = _event.player.is_burningSpecified ? (bool?)_event.player.is_burning : null,
                StatusEffectsList = _event.player.status_effects != null ? _event.player.status_effects.status_effects : null
            };

            if (_event.player.user.skinSpecified)
                enemyInfo.SkinId = _event.player.user.skin;
            else
            {
                // -1 is stored when no skin is specified.
                enemyInfo.SkinId = -1;
            }

            if(_event.player.inventory != null)
            {
                // The first item stack is taken as the held item.
                enemyInfo.Item = _event.player.inventory.item_stacks[0].item;
                enemyInfo.Armor = _event.player.inventory.ToArmorList();
            }

            processEventService.ProcessPlayerUpdatedEvent(enemyInfo);
        }
    }
}
