/*
 * Fishing-hook variant of projectile movement. Instead of the base closed-form arc, it integrates
 * velocity tick by tick with reduced gravity and drag. It keeps its rotation at zero, skips the
 * base entity check and sticks only on block hits.
 */
using Planet.Model.Map;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Survival;

namespace Planet.Model.Entity
{
    /// <summary>
    /// Moves the fishing hook in the direction of flight.
    /// </summary>
    public class MovingFishingHookComponent : MovingProjectileEntityComponent, IMovingFishingHookComponent
    {
        private const float LinearDrag = 0.08f;
        private const float GravityScale = 0.2f;

        public MovingFishingHookComponent(IEntityPhysicsService entityPhysicsService, IProcessEventService processEventService, 
            IEntityInteractionService entityInteractionService, IMap map)
            : base(entityPhysicsService, processEventService, entityInteractionService, map)
        {
        }

        protected override UnityEngine.Vector3 CalculatePosition()
        {
            // Each tick adds a fifth of projectile gravity, (0, -0.016, 0), then keeps 92% of the
            // velocity, so (0, 0, 1) becomes (0, -0.01472, 0.92).
            CurrentVelocity += GravityAcceleration * GravityScale;
            CurrentVelocity *= 1 - LinearDrag;
            return CurrentPos + CurrentVelocity;
        }

        protected override void SetRotation(UnityEngine.Vector3 rotation)
        {
            Owner.Rotation = UnityEngine.Vector3.zero;
        }

        protected override bool CanHitEntity
        {
            get { return false; }
        }

        protected override bool CheckIfStuck(UnityEngine.Vector3? hitPoint, bool isHitEntity)
        {
            // A ray hit on an entity never stops the hook; only block hits that the base reports
            // do.
            return base.CheckIfStuck(hitPoint, isHitEntity) && !isHitEntity;
        }
    }
}
