/*
 * Toggles whether a tameable entity stays in place, after looking it up by id through the physics
 * service. If the id is unknown or the entity is not an ITameableEntity, the `as` cast yields
 * null, nothing changes and null is returned. Otherwise the result is a one-element list with the
 * entity's chunk position.
 */
using System.Collections.Generic;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ActionProcessor
{
    public class EntityCommandActionProcess : BaseActionProcess
    {
        private readonly IEntityPhysicsService _entityPhysicsService;


        public EntityCommandActionProcess(IProcessEventService processEventService, IEntityPhysicsService entityPhysicsService)
            : base(processEventService)
        {
            _entityPhysicsService = entityPhysicsService;
        }

        public override List<Vector2i> Process(ProtoAction action)
        {
            var entityId = action.Msg.entity_command_action.entity_id;
            var tameableEntity = _entityPhysicsService.GetEntity(entityId) as ITameableEntity;
            if (tameableEntity == null)
                return null;

            tameableEntity.ToggleStaying();
            return new List<Vector2i> { tameableEntity.ChunkPosition };
        }
    }
}
