/*
 * Defines a projectile that ignores gravity, with a 0.45 by 0.45 box, a speed cap of 2 and a flat
 * 5 damage of projectile type; movement, collision and hit handling come from
 * SingleplayerProjectileEntity.
 */
using protocol;
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;

namespace Planet.Model.Singleplayer.Entity
{
    public class SingleplayerFireball : SingleplayerProjectileEntity, ISingleplayerFireball
    {
        public SingleplayerFireball(IMap map, IToolsService toolsService, IMovingProjectileEntityComponent movingProjectileEntityComponent, IEntityPhysicsService entityPhysicsService) : base(map, toolsService, movingProjectileEntityComponent, entityPhysicsService)
        {
        }

        #region overrides of SingleplayerProjectileEntity

        protected override float MaxVelocity { get { return 2f; } }
        /// <summary>
        /// Damage depends neither on the target nor on whether a player fired it;
        /// SingleplayerGhastFireball overrides this with 6.
        /// </summary>
        protected override int GetDamage(ISingleplayerEntity target, bool playerShooting)
        {
            return 5;
        }

        protected override pDamageType DamageType { get { return pDamageType.TYPE_PROJECTILE; } }

        #endregion

        #region overrides of SingleplayerEntity
        public override float Height { get { return 0.45f; } }
        /// <summary>
        /// The setter discards writes, so code that turns gravity on for this entity has no effect.
        /// </summary>
        public override bool IsGravity { get { return false; } set { } }
        public override float Width { get { return 0.45f; } }
        public override EntityType EntityType { get { return EntityType.Fireball; } }

        #endregion
    }
}
