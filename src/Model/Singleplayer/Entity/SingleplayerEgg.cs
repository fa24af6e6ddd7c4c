/*
 * A thrown egg projectile that, when destroyed, may spawn a baby chick at its position before the
 * normal projectile destruction runs.
 */
using Planet.Enums;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;
using protocol;
using UnityEngine;
using Planet.Model.Entity;
using Planet.Model.Map;

namespace Planet.Model.Singleplayer.Entity
{
    public class SingleplayerEgg : SingleplayerProjectileEntity, ISingleplayerEgg
    {
        private readonly ISingleplayerEntityFactory _singleplayerEntityFactory;

        public SingleplayerEgg(IMap map, IToolsService toolsService, IMovingProjectileEntityComponent movingProjectileEntityComponent,
            IEntityPhysicsService entityPhysicsService, ISingleplayerEntityFactory singleplayerEntityFactory)
            : base(map, toolsService, movingProjectileEntityComponent, entityPhysicsService)
        {
            _singleplayerEntityFactory = singleplayerEntityFactory;
        }

        protected override float MaxVelocity
        {
            get { return 2.2f; }
        }

        public override float Height
        {
            get { return 0.25f; }
        }

        public override float Width
        {
            get { return 0.25f; }
        }

        public override EntityType EntityType
        {
            get { return EntityType.Egg; }
        }

        protected override void OnDestroy(bool killed = false)
        {
            // Random.Range with int bounds excludes the upper bound, so this is a 1 in 8 chance.
            if (Random.Range(0, 8) == 0)
            {
                // The chick is positioned, initialised with a new map entity id and the egg's yaw,
                // given a growing age of 24000, and handed to the physics service.
                var chick = (IAgeableEntity) _singleplayerEntityFactory.CreateEntity(EntityType.Chick);
                chick.SetPositionAndBounds(Position);
                ((ILivingEntity) chick).Initialize(MapEntityIdGenerator.NextId, Position, Rotation.y, pMapEntityType.PlayersList, true);
                chick.Age.GrowingAge = 24000;
                EntityPhysicsService.AddEntity(chick);
            }

            // Base destruction runs whether or not a chick spawned.
            base.OnDestroy(killed);
        }
    }
}
