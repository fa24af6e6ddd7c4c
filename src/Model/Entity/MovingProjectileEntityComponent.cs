/*
 * Advances a projectile one tick per Move call along the path from CalculatePosition, casting a
 * ray from the owner's current position to the new one to find block or entity hits. Initialize
 * must run before the parameterless Shoot, which reads the owner and maximum velocity; the other
 * Shoot overload sets the arc's origin, velocity and tick count directly. Each Move commits the
 * owner's position and notifies the physics service. It may remove the projectile after an entity
 * hit or when a nearby block reports IsStub. Once IsStuck is set, Move does nothing.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Survival;
using Planet.Tools.Extensions;
using Planet.Tools.Map;

namespace Planet.Model.Entity
{
	/// <summary>
	/// Moving of a projectile entity.
	/// </summary>
	public class MovingProjectileEntityComponent : IMovingProjectileEntityComponent
    {
        /// <summary>
        /// Gravity acceleration for projectiles.
        /// </summary>
        public static readonly UnityEngine.Vector3 GravityAcceleration = new UnityEngine.Vector3(0f, -0.08f, 0f);
        protected readonly IEntityPhysicsService EntityPhysicsService;
        protected readonly IEntityInteractionService EntityInteractionService;
        protected readonly IProcessEventService ProcessEventService;
        protected readonly IMap Map;
        /// <summary>
        /// Scales the normalized Shoot velocity and serves as the reference for IsFast.
        /// </summary>
        private float _maxVelocity;
        protected ISingleplayerProjectileEntity Owner;
        /// <summary>
        /// Origin and initial velocity of the closed-form arc in CalculatePosition.
        /// </summary>
        private UnityEngine.Vector3 _initWorldPosition;
        private UnityEngine.Vector3 _initVelocity;

		public MovingProjectileEntityComponent(IEntityPhysicsService entityPhysicsService, IProcessEventService processEventService,
            IEntityInteractionService entityInteractionService, IMap map)
		{
            EntityPhysicsService = entityPhysicsService;
            ProcessEventService = processEventService;
            EntityInteractionService = entityInteractionService;
            Map = map;
        }

        public event Action<ISingleplayerEntity> HitEntity;

        /// <summary>
        /// The current position of the entity taking into account the motion.
        /// </summary>
        public UnityEngine.Vector3 CurrentPos { get; protected set; }

        /// <summary>
        /// The current velocity of the entity.
        /// </summary>
        public UnityEngine.Vector3 CurrentVelocity { get; protected set; }

        /// <summary>
        /// Indicates whether the arrow is extremely fast.
        /// </summary>
        public bool IsFast
        {
            // True while speed is within 0.1 of the maximum. Move in this class never changes
            // CurrentVelocity; only Shoot and overrides of CalculatePosition do.
            get { return UnityEngine.MathU.Approximately(CurrentVelocity.magnitude, _maxVelocity, 0.1f); }
        }

        /// <summary>
        /// Indicates whether the arrow is stuck in a block or entity.
        /// </summary>
        public bool IsStuck { get; protected set; }

        /// <summary>
        /// The amount of ticks after the entity shot.
        /// </summary>
        public float TicksSinceShot { get; protected set; }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        /// <param name="owner">The parent entity.</param>
        /// <param name="maxVelocity">The maximum flight speed.</param>
        /// <param name="isStuck">Is stuck?</param>
        public void Initialize(ISingleplayerProjectileEntity owner, float maxVelocity, bool isStuck = false)
        {
            Owner = owner;
            _maxVelocity = maxVelocity;
            IsStuck = isStuck;
            // The arc origin defaults to where the owner stands at initialization.
            _initWorldPosition = Owner.Position;
        }

        protected virtual UnityEngine.Vector3 CalculatePosition()
        {
            // Computes p0 + v0 t + g t²/2 with t in ticks: v0 (0, 0, 2) after 2 ticks gives z + 4
            // and y - 0.16.
            return _initWorldPosition + _initVelocity * TicksSinceShot
                 + GravityAcceleration * TicksSinceShot * TicksSinceShot * 0.5f;
        }

        protected virtual void SetRotation(UnityEngine.Vector3 rotation)
        {
            Owner.Rotation = rotation;
        }

        /// <summary>
        /// Calculates the trajectory of an ammunition, checks the point of intersection with obstacles.
        /// </summary>
        public void Move()
        {
            if (IsStuck)
            {
                return;
            }

            TicksSinceShot++;

            CurrentPos = CalculatePosition();
            // Direction and distance are measured from the owner's last committed position, so the
            // ray covers exactly this tick's segment.
            UnityEngine.Vector3 direction = (CurrentPos - Owner.Position).normalized;
            SetRotation(UnityEngine.Quaternion.LookRotation(direction).eulerAngles);
            var ray = new UnityEngine.Ray(Owner.Position, direction);
            float distance = (CurrentPos - Owner.Position).magnitude;
            bool hitEntity;
            // hitEntity reports whether the hit was an entity; CheckIfStuck, which subclasses
            // override, decides whether that hit stops the projectile.
            UnityEngine.Vector3? hitPoint = EntityInteractionService.ProjectileEntityCheckIntersection(
                Owner.Id, Owner.SourceEntityId, ray, distance, out hitEntity);
            IsStuck = CheckIfStuck(hitPoint, hitEntity);

            if (IsStuck)
            {
                CurrentPos = hitPoint.Value;
                var travelDistance = (Owner.Position - hitPoint.Value).magnitude;
                // Pulls the tick count back by the ratio of travelled length to full segment
                // length: a 2-unit step hit 0.5 along subtracts 0.25.
                TicksSinceShot -= travelDistance / distance;
            }

            // Box spanning the old and new positions, padded by 1 on each axis; X from 0 to 3
            // gives -1 to 4. It is used both for block boxes and for the entity search.
            var entitiesAABB = new AABB(
                UnityEngine.MathU.Min(CurrentPos.x - 1.0f, Owner.Position.x - 1.0f),
                UnityEngine.MathU.Min(CurrentPos.y - 1.0f, Owner.Position.y - 1.0f),
                UnityEngine.MathU.Min(CurrentPos.z - 1.0f, Owner.Position.z - 1.0f),
                UnityEngine.MathU.Max(CurrentPos.x + 1.0f, Owner.Position.x + 1.0f),
                UnityEngine.MathU.Max(CurrentPos.y + 1.0f, Owner.Position.y + 1.0f), 
                UnityEngine.MathU.Max(CurrentPos.z + 1.0f, Owner.Position.z + 1.0f));

            List<AABB> boundingBoxes = Map.GetCollidingBoundingBoxes(entitiesAABB);
            bool stackedInBlock = false;
            if (boundingBoxes.Count > 0)
            {
                foreach (AABB boundingBox in boundingBoxes)
                {
                    // stackedInBlock becomes true at the first colliding box whose centre block
                    // reports IsStub.
                    if (!Map.GetBlockData(Vector3i.Unity2MapPosition(boundingBox.Center)).IsStub)
                    {
                        continue;
                    }

                    stackedInBlock = true;
                    break;
                }
            }

            // Position is committed before the entity check, so a removal on hit happens at the
            // new spot.
            Owner.SetPositionAndBounds(CurrentPos);
            Owner.SetServerPosition(CurrentPos);
            EntityPhysicsService.ChangePositionEntityProcess(Owner);

            // An entity found by the box-and-ray check ends the tick, because CheckEntityHit has
            // already removed the projectile and raised HitEntity.
            if (CanHitEntity && CheckEntityHit(entitiesAABB, ray, distance))
            {
                return;
            }

            if (IsStuck)
            {
                // Rotation X and Y, each reduced modulo 360 and converted to radians, are passed
                // as serverRot and serverXRot, with serverXRot first in the event arguments.
                float serverRot = (Owner.Rotation.x % 360f) * UnityEngine.MathU.Deg2Rad;
                float serverXRot = (Owner.Rotation.y % 360f) * UnityEngine.MathU.Deg2Rad;
                UnityEngine.Vector3 localPosition = Chunk.ToLocalPosition(Owner.ChunkPosition, Owner.Position);
                protocol.pMapEntityUpdatedEvent rsp = EventServiceFactory.CreateMapEntityUpdatedEvent(
                    Owner.Id, Owner.EntityType.ToPType(), Owner.ChunkPosition, localPosition, serverXRot, serverRot, false);
                EventServiceFactory.SpecifyProjectileEntity(rsp, Owner);
                ProcessEventService.ProcessMapEntityUpdatedEvent(rsp);
                // The update event goes out before removal, so a projectile stuck in an entity is
                // reported at its hit point before it disappears.
                if (hitEntity)
                {
                    EntityPhysicsService.RemoveEntity(Owner.Id, true);
                }
            }
            else if (boundingBoxes.Count > 0 && stackedInBlock)
            {
                // A projectile that is not stuck is removed when its path box touches a block that
                // reports IsStub.
                EntityPhysicsService.RemoveEntity(Owner.Id, true);
            }
        }

        protected virtual bool CanHitEntity
        {
            get { return true; }
        }

        protected virtual bool CheckIfStuck(UnityEngine.Vector3? hitPoint, bool isHitEntity)
        {
            // By default any ray hit, on a block or an entity, sticks the projectile.
            return hitPoint.HasValue;
        }

        protected bool CheckEntityHit(AABB entitiesAABB, UnityEngine.Ray ray, float distance)
        {
            List<ISingleplayerEntity> entities = EntityPhysicsService.GetEntitiesWithinAABB(
                typeof(ILivingEntity), entitiesAABB, true);
            // Only LivingEntity instances other than the shooter count, and only when the ray
            // meets their box within this tick's distance. The first match in list order wins, so
            // at most one entity is hit per tick.
            for (var i = 0; i < entities.Count; i++)
            {
                float hit;
                var bounds = new UnityEngine.Bounds(entities[i].BoundingBox.Center, entities[i].BoundingBox.Size);
                if (!(entities[i] is LivingEntity) || entities[i].Id == Owner.SourceEntityId
                    || !bounds.IntersectRay(ray, out hit) || !(hit <= distance))
                {
                    continue;
                }
                IsStuck = true;
                EntityPhysicsService.RemoveEntity(Owner.Id, true);
                OnHitEntity(entities[i]);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts the flying an ammunition.
        /// </summary>
        /// <param name="initPos">Initial position.</param>
        /// <param name="velocity">Initial speed.</param>
        /// <param name="ticks">Number of ticks which have passed since the shot.</param>
        public void Shoot(UnityEngine.Vector3 initPos, UnityEngine.Vector3 velocity, float ticks)
        {
            // Resuming a shot keeps the given position and tick count; the arc starts from the
            // given position.
            _initWorldPosition = initPos;
            _initVelocity = velocity;

            CurrentPos = initPos;
            CurrentVelocity = velocity;
            TicksSinceShot = ticks;
        }

        /// <summary>
        /// Starts the flying an ammunition.
        /// </summary>
        /// <param name="velocity">Normalized initial speed.</param>
        public void Shoot(UnityEngine.Vector3 velocity)
        {
            // Starts from the owner's position and scales the normalized direction by
            // _maxVelocity, so (0, 0, 1) with max 3 gives (0, 0, 3). TicksSinceShot and the arc
            // origin set by Initialize are left unchanged.
            CurrentPos = Owner.Position;
            CurrentVelocity = _initVelocity = velocity * _maxVelocity;
        }

        protected virtual void OnHitEntity(ISingleplayerEntity entity)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            Action<ISingleplayerEntity> handler = HitEntity;
            if (handler != null)
            {
                handler(entity);
            }
        }
	}
}
