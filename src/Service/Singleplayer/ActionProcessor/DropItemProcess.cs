/*
 * Handles a drop-item action for the local player. The stack in the chosen main-inventory slot
 * becomes a droppable physics entity that spawns one unit above the player and is pushed in the
 * direction the player faces. The slot is then cleared and reported to the client as empty.
 * Process always returns null, so it reports no chunk positions.
 */
using System.Collections.Generic;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Service.Singleplayer.ActionProcessor
{
    public class DropItemProcess : BaseActionProcess
    {
        private readonly ISingleplayerPlayer _singleplayerPlayer;
        private readonly IEntityPhysicsService _entityPhysicsService;


        public DropItemProcess(IProcessEventService processEventService,
            ISingleplayerPlayerHolder singleplayerPlayerHolder,
            IEntityPhysicsService entityPhysicsService)
            : base(processEventService)
        {
            _singleplayerPlayer = singleplayerPlayerHolder.Player;
            _entityPhysicsService = entityPhysicsService;
        }

        public override List<Vector2i> Process(ProtoAction action)
        {
            var dropAction = action.Msg.drop_item_action;
            var itemStack = _singleplayerPlayer.SingleplayerInventory.MainInventory[dropAction.slot];
            var dropPosition = _singleplayerPlayer.Position + new Vector3(0, 1, 0);
            var entity = _entityPhysicsService.CreateDroppableItem(itemStack, dropPosition, _singleplayerPlayer.Id);
            // Vector3.forward is scaled to 0.55 and rotated by the player's Y rotation, so the
            // push is horizontal and points where the player faces.
            entity.AddVelocity(Quaternion.Euler(0, _singleplayerPlayer.Rotation.y, Random.Range(5, 30)) * (Vector3.forward * .55f));
            // The slot is cleared only after the entity has been built from the stack read above.
            _singleplayerPlayer.SingleplayerInventory[dropAction.slot] = null;
            // The emptied slot is reported as the all-zero item stack, which this folder uses for
            // every cleared slot.
            ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> { dropAction.slot }, new List<protocol.pItemStack> { EventServiceFactory.CreatePItemStack(0, 0, 0, 0) });

            return null;
        }
    }
}
