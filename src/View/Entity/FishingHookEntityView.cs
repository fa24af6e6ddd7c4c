/*
 * View for a fishing hook projectile. It integrates its own velocity with scaled gravity and drag,
 * and plays bite and idle animations driven by server metadata and landing state. Every LateUpdate
 * it redraws a curved fishing line from the hook to the rod tip. The rod tip and light color come
 * from the FishingRodViewDataRequest delegate, which must be assigned before the first LateUpdate
 * because it is invoked without a null check. Release removes the LateUpdate handler before the
 * base release.
 */
using UnityEngine;

using System.Collections.Generic;

using Uniject;
using Uniject.Impl;
using Uniject.Interface;

using Planet.Model.Entity;
using Planet.Service.Tools;
using Planet.Tools;

namespace Planet.View.Entity
{
    public class FishingHookEntityView : ProjectileEntityView, IFishingHookEntityView
    {

        private const string IdleAnimation = "Idle";
        private const string BiteAnimation = "Bite";

        /// <summary>
        /// Number of line vertices. Both the point array and the renderer's positionCount are sized
        /// from it, and they must agree for SetPositions.
        /// </summary>
        private const int LinePointsCount = 15;


        [Specify("Model")]
        private MeshRenderer _modelRenderer = null;
        [Specify("Model")]
        private Animator _animator = null;
        [Specify("Model/SplashParticles")]
        private ParticleSystem _splashParticle = null;
        [Specify("Model/FishingLine")]
        private LineRenderer _lineRenderer = null;

        private readonly IFishingHookEntity _fishingHookEntity;


        public FishingHookEntityView
        (
            [Resource("Prefabs/Entity/FishingHookEntity", ScenePath = "Entities/ThrowableItems")] TestableGameObject obj,
            IFishingHookEntity fishingHookEntity,
            IUnityEventService eventService,
            IToolsService toolsService
        )
            : base(obj, fishingHookEntity, eventService, toolsService)
        {

            _fishingHookEntity = fishingHookEntity;

            IsFloating = true;
            IsFreezeRotation = true;

            _lineRenderer.positionCount = LinePointsCount;
            UnityEventService.LateUpdate += UpdateFishingLine;
        }


        public long OwnerId
        {
            get;
            private set;
        }

        public System.Func<ToolViewData> FishingRodViewDataRequest
        {
            get;
            set;
        }

        /// <summary>
        /// Drag removes 8% of the velocity on each CalculatePosition call, and gravity is scaled to
        /// a fifth.
        /// </summary>
        private const float LinearDrag = 0.08f;
        private const float GravityScale = 0.2f;


        private Vector3 _currentVelocity;
        private Vector3[] _fishingLinePoints = new Vector3[LinePointsCount];


        public override void Initialize(long id, protocol.pMapPosition mapPosition, protocol.pMapEntity mapEntity)
        {
            var projectileEntity = mapEntity.projectile_entity;

            OwnerId = projectileEntity.shooter_id;
            // Seeded from the server's initial velocity before base initialization;
            // CalculatePosition integrates from this value.
            _currentVelocity = new Vector3(projectileEntity.initial_velocity.x, projectileEntity.initial_velocity.y, projectileEntity.initial_velocity.z);

            base.Initialize(id, mapPosition, mapEntity);
        }

        public override void UpdateEntityInfo(long id, protocol.pMapEntity mapEntity)
        {
            // Metadata 1 sets the Bite flag; any other value clears it.
            _animator.SetBool(BiteAnimation, mapEntity.metadata == 1);

            base.UpdateEntityInfo(id, mapEntity);
        }


        public override void SetColor(Color color)
        {
            _modelRenderer.material.color = color;
            ParticleSystem.MainModule main = _splashParticle.main;
            main.startColor = color;
            _lineRenderer.startColor = color;
        }


        public override void SetStuckPosition(Vector3 position, bool shouldBeHidden = false)
        {
            // A hidden stuck position is ignored entirely: the base method is not called and the
            // hook keeps its current position.
            if (shouldBeHidden)
            {
                return;
            }

            if (_fishingHookEntity.IsInWater())
            {
                _animator.SetTrigger(IdleAnimation);
                _splashParticle.Play();
            }

            // Always passes false, since the hidden case has already returned.
            base.SetStuckPosition(position, false);
        }


        private void UpdateFishingLine()
        {
            ToolViewData toolViewData = FishingRodViewDataRequest();

            Vector3 startPoint = _lineRenderer.transform.position;
            Vector3 endPoint = toolViewData.ToolEndPoint;

            // The control point lies halfway between the ends but at the start point's height; for
            // example, start (0,5,0) and end (4,1,0) give (2,5,0).
            Vector3 middlePoint = startPoint + (endPoint - startPoint) * 0.5f;
            middlePoint.y = startPoint.y;

            BezierCurve.GetCurve(startPoint, middlePoint, endPoint, ref _fishingLinePoints);

            _lineRenderer.SetPositions(_fishingLinePoints);
            _lineRenderer.endColor = toolViewData.LightColor;
        }

        protected override Vector3 CalculatePosition()
        {
            // Velocity acts as a per-call displacement: gravity is added scaled by deltaTime*20,
            // then damped by LinearDrag. With no gravity, a velocity of 1 becomes 0.92, then about
            // 0.846. The result is offset from NextPosition, not from the model position.
            _currentVelocity += GravityAcceleration * GravityScale * Time.deltaTime * 20.0f;
            _currentVelocity *= 1.0f - LinearDrag;
            return NextPosition + _currentVelocity;
        }

        public override IList<IReleasable> Release()
        {
            UnityEventService.LateUpdate -= UpdateFishingLine;

            return base.Release();
        }

    }
}
