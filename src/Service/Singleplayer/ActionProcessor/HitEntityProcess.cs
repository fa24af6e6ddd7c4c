/*
 * Resolves a melee hit by the local player on an entity. Damage starts from the player's attack
 * points, and a held item adds its bonus against entities and takes its own wear from the hit. The
 * item's new state is pushed to the client before the total damage, the target's chunk and id and
 * the attacking player are handed to the physics service.
 */
using System.Collections.Generic;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ActionProcessor
{
    public class HitEntityProcess : BaseActionProcess
    {
        private readonly ISingleplayerPlayer _singleplayerPlayer;
        private readonly IEntityPhysicsService _entityPhysicsService;


        public HitEntityProcess(IProcessEventService processEventService,
            ISingleplayerPlayerHolder singleplayerPlayerHolder, IEntityPhysicsService entityPhysicsService)
            : base(processEventService)
        {
            _singleplayerPlayer = singleplayerPlayerHolder.Player;
            _entityPhysicsService = entityPhysicsService;
        }

        public override List<Vector2i> Process(ProtoAction action)
        {
            var hitEntityAction = action.Msg.hit_entity_action;
            // The protocol chunk position's x and z fill the two components of Vector2i.
            var chunkPosition = new Vector2i(hitEntityAction.chunk_position.x, hitEntityAction.chunk_position.z);
            var entityId = hitEntityAction.entity_id;
            var currentItem = _singleplayerPlayer.SingleplayerInventory.CurrentItem;
            // Example: attack points of 3.7 truncate to 3, and a held item with a bonus of 4
            // brings the damage to 7.
            var damage = (int) _singleplayerPlayer.AttackPoints.Result;
            if (currentItem != null)
            {
                damage += currentItem.GetDamageVsEntity();
                // The bonus is read before HitEntity runs, so it comes from the item's state
                // before this hit. The update that follows sends the item's NeedToRemove flag as
                // its last argument.
                currentItem.HitEntity();
                ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> {_singleplayerPlayer.SingleplayerInventory.CurrentInventorySlot}, new List<protocol.pItemStack> { EventServiceFactory.CreatePItemStack(currentItem) }, currentItem.NeedToRemove);
            }

            _entityPhysicsService.HitEntity(chunkPosition, entityId, damage, _singleplayerPlayer);

            return null;
        }
    }
}
