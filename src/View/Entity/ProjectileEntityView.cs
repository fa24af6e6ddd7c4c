using System;

using UnityEngine;
using Uniject;
using Uniject.Impl;

using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Service.Tools;

using protocol;

namespace Planet.View.Entity
{
    /// <summary>
    /// Map entity view for projectiles. The server sends where and how fast a projectile was shot;
    /// the view flies it along that arc itself, asks listeners each frame whether the step hits
    /// something, and stops once it is stuck.
    /// </summary>
    public abstract class ProjectileEntityView : MapEntityView, IProjectileEntityView
    {
        /// <summary>
        /// Server ticks per second; velocity and gravity are counted per tick.
        /// </summary>
        private const float TicksPerSecond = 20f;

        private long _shooterId;
        private Vector3 _initialPosition;
        private Vector3 _initialVelocity;
        private float _ticksSinceShot;

        protected ProjectileEntityView(TestableGameObject obj, IMapEntity modelEntity, IUnityEventService eventService, IToolsService toolsService)
            : base(obj, modelEntity, eventService, toolsService)
        {
            // The protocol's gravity is a negative y acceleration per tick squared.
            GravityAcceleration = new Vector3(0f, toolsService.SetupProtocolSettings.GravityAcceleration, 0f);
        }

        public event Action<long, long, Ray, float> CheckIntersection;

        /// <summary>
        /// Stuck as the server reports it.
        /// </summary>
        public bool IsStuck { get; private set; }

        /// <summary>
        /// Stuck because a hit was found here, before the server says so.
        /// </summary>
        protected bool IsStuckOnClient { get; private set; }

        public bool IsFloating { get; protected set; }

        /// <summary>
        /// A frozen projectile keeps its rotation instead of facing its flight direction.
        /// </summary>
        protected bool IsFreezeRotation { get; set; }

        protected Vector3 GravityAcceleration { get; private set; }

        public override void Initialize(long id, pMapPosition mapPosition, pMapEntity mapEntity)
        {
            base.Initialize(id, mapPosition, mapEntity);

            pProjectileEntity projectileEntity = mapEntity.projectile_entity;
            if (projectileEntity == null)
            {
                // Without flight data the projectile stays where the server put it.
                IsStuck = true;
                return;
            }

            _shooterId = projectileEntity.shooter_id;
            IsStuck = projectileEntity.is_stuck;
            _initialPosition = projectileEntity.initial_position != null ? Chunk.ToWorldPosition(projectileEntity.initial_position) : MapEntity.Position;
            _initialVelocity = projectileEntity.initial_velocity != null
                ? new Vector3(projectileEntity.initial_velocity.x, projectileEntity.initial_velocity.y, projectileEntity.initial_velocity.z)
                : Vector3.zero;
            _ticksSinceShot = projectileEntity.ticks_since_shot;
        }

        public override void UpdateEntityInfo(long id, pMapEntity mapEntity)
        {
            base.UpdateEntityInfo(id, mapEntity);

            // Projectiles are not moved by server moves; the server's word only counts once it
            // says the projectile is stuck, and then it is pinned where the server put it.
            if (mapEntity.projectile_entity == null || !mapEntity.projectile_entity.is_stuck || IsStuck)
            {
                return;
            }

            IsStuck = true;
            if (mapEntity.position != null)
            {
                SetStuckPosition(Chunk.ToWorldPosition(mapEntity.position));
            }
        }

        public virtual void SetStuckPosition(Vector3 position, bool shouldBeHidden = false)
        {
            IsStuckOnClient = true;

            NextPosition = position;
            MapEntity.SetPositionAndBounds(position);
            Obj.Transform.Position = position;
            CheckPositionChange();
        }

        /// <summary>
        /// The point the projectile reaches this frame: the shot's arc, p0 + v·t + g·t²/2, with t in
        /// ticks since the shot.
        /// </summary>
        protected virtual Vector3 CalculatePosition()
        {
            _ticksSinceShot += Time.deltaTime * TicksPerSecond;
            return _initialPosition + _initialVelocity * _ticksSinceShot
                + GravityAcceleration * (_ticksSinceShot * _ticksSinceShot * 0.5f);
        }

        public override void UnityEventServiceOnUpdate()
        {
            if (!IsInitialized || IsDestroyed || IsStuck || IsStuckOnClient)
            {
                return;
            }

            Vector3 currentPosition = MapEntity.Position;
            Vector3 nextPosition = CalculatePosition();
            Vector3 step = nextPosition - currentPosition;
            float distance = step.magnitude;

            if (distance > 0f)
            {
                Vector3 direction = step / distance;
                if (!IsFreezeRotation)
                {
                    Quaternion rotation = Quaternion.LookRotation(direction);
                    MapEntity.Rotation = rotation.eulerAngles;
                    NextRotation = MapEntity.Rotation;
                    Obj.Transform.Rotation = rotation;
                }

                // A listener that finds a hit along the step pins the projectile through
                // SetStuckPosition, so the move below is skipped.
                OnCheckIntersection(new Ray(currentPosition, direction), distance);
                if (IsStuckOnClient || IsDestroyed)
                {
                    return;
                }
            }

            NextPosition = nextPosition;
            MapEntity.SetPositionAndBounds(nextPosition);
            Obj.Transform.Position = nextPosition;
            CheckPositionChange();
        }

        private void OnCheckIntersection(Ray ray, float distance)
        {
            if (CheckIntersection != null)
            {
                CheckIntersection(MapEntity.Id, _shooterId, ray, distance);
            }
        }
    }
}
