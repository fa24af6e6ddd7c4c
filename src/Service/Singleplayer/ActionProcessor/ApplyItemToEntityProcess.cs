/*
 * Handles an apply-item-to-entity action. The entity is fetched by id from the physics service and
 * passed to the processor registered under its entity type name.
 */
using System.Collections.Generic;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Network;
using Planet.Service.Singleplayer.ActionProcessor;
using Planet.Service.Singleplayer.EntityProcessor;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools.Map;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.ActionProcessor
{
    public class ApplyItemToEntityProcess : BaseActionProcess
    {
        private readonly IEntityPhysicsService _entityPhysicsService;
        private readonly IProcessFactory<IEntityProcessor> _processFactory;

        public ApplyItemToEntityProcess(IProcessEventService processEventService,
            IEntityPhysicsService entityPhysicsService,
            IProcessFactory<IEntityProcessor> processFactory) : base(processEventService)
        {
            _entityPhysicsService = entityPhysicsService;
            _processFactory = processFactory;
        }

        public override List<Vector2i> Process(ProtoAction action)
        {
            var entityId = action.Msg.apply_item_to_entity_action.entity_id;
            ISingleplayerEntity entity = _entityPhysicsService.GetEntity(entityId);
            IEntityProcessor processor = _processFactory.GetProcessor(entity.EntityType.ToString());
            // ?? binds tighter than ?:, so a missing processor counts as false. Success yields a
            // list holding the entity's chunk position, and anything else yields null.
            return processor?.Apply(entity) ?? false ? new List<Vector2i> {entity.ChunkPosition} : null;
        }

        public override IList<IReleasable> Release()
        {
            // The processor factory is added to the base class's releasable list, while the field
            // keeps its reference.
            IList<IReleasable> releases = base.Release();
            releases.Add(_processFactory);
            return releases;
        }
    }
}
