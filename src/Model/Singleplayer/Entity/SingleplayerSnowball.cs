/*
 * Defines a snowball projectile with a 0.25 by 0.25 box and a maximum velocity of 2.2. It keeps
 * the base arrow damage type and the base damage of 0, so a hit removes it without harming the
 * target.
 */
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;

namespace Planet.Model.Singleplayer.Entity
{
    public class SingleplayerSnowball : SingleplayerProjectileEntity, ISingleplayerSnowball
    {
        public SingleplayerSnowball(IMap map, IToolsService toolsService, IMovingProjectileEntityComponent movingProjectileEntityComponent,
            IEntityPhysicsService entityPhysicsService)
            : base(map, toolsService, movingProjectileEntityComponent, entityPhysicsService)
        {
        }
        protected override float MaxVelocity
        {
            get
            {
                return 2.2F;
            }
        }
        public override float Height
        {
            get { return 0.25F; }
        }
        public override float Width
        {
            get { return 0.25F; }
        }
        public override EntityType EntityType
        {
            get { return EntityType.Snowball; }
        }
    }
}
