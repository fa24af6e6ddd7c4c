/*
 * Map entity view that turns server position updates into smooth movement. MoveTo either snaps the
 * entity, when it is invisible or the move is instant, or queues the target. The per-frame update
 * then takes one queued target at a time and interpolates position and rotation toward it, at a
 * rate tied to the server move interval and the current backlog. Along the way it raises
 * MovementCompleted and PositionChanged, sets a walk animation speed, and combines several flags
 * into blob shadow visibility. Release clears the events and marks the view destroyed before the
 * base teardown.
 */
using System.Collections.Generic;

using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

using Ninject;

using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.Tools.Extensions;

using protocol;

namespace Planet.View.Entity
{
    public abstract class MapEntityView : EntityView, IMapEntityView
    {
        private readonly IMapEntity _modelEntity;

        private const float WalkAnimSpeedModifier = 0.5f;
        private const float DelayStopWalkAnimation = 0.2f;
        protected const float MaxBloodTime = 1f;
        private const float TargetReachedRadius = 0.05f;

        /// <summary>
        /// Backlog size at the moment the current target was taken, at least 1. It multiplies the
        /// interpolation rate, so a longer queue is drained faster.
        /// </summary>
        private int _currentMultiplication;
        private Vector3 _currentPosition;
        private Quaternion _currentRotation;
        /// <summary>
        /// Time when the last target was taken with nothing queued behind it; walking stops only
        /// DelayStopWalkAnimation after this.
        /// </summary>
        private float _stopAnimationTime;
        private float _timeStartedLerping;

        /// <summary>
        /// Block cell last reported through PositionChanged.
        /// </summary>
        protected Vector3i LastBlockPosition;

        /// <summary>
        /// Last target accepted by MoveTo, used to drop repeated updates that fall within
        /// TargetReachedRadius.
        /// </summary>
        protected Vector3 LastReceivedPosition;
        protected Vector3 LastReceivedRotation;

        public abstract void SetColor(Color color);

        /// <summary>
        /// When true, the update may take the next queued target; it is set once the current target
        /// is reached.
        /// </summary>
        private bool _needNextMovePosition = true;
        private volatile Queue<MapEntityPosition> _positionsQueue = new Queue<MapEntityPosition>();

        protected MapEntityView(TestableGameObject obj, IMapEntity modelEntity, IUnityEventService unityEventService, IToolsService toolsService)
            : base(obj, modelEntity, unityEventService)
        {
            _modelEntity = modelEntity;
            IsDestroyed = false;

            // Server moves per second; for example, a 0.1 s minimum interval gives 10, so one
            // segment lasts 0.1 s when nothing else is queued.
            MinTimeBetweenMoveActionInverted = 1f / toolsService.SetupProtocolSettings.MinTimeBetweenMapEntityMoveEventInSeconds;
        }

        [Inject]
        public virtual IShadowView ShadowView
        {
            get;
            set;
        }

        public event System.Action<IEntityView> MovementCompleted;

        public event System.Action<IMapEntityView, Vector3i> PositionChanged;


        public bool IsDestroyed
        {
            get;
            private set;
        }
        public bool IsInitialized
        {
            get;
            protected set;
        }
        public bool IsMoving
        {
            get;
            private set;
        }
        private bool IsMovingAnimationStarted
        {
            get;
            set;
        }

        protected float MinTimeBetweenMoveActionInverted
        {
            get;
            set;
        }

        public IMapEntity MapEntity
        {
            get
            {
                return _modelEntity;
            }
        }

        protected float WalkAnimationSpeed
        {
            get;
            private set;
        }

        protected virtual GameObject BlobShadowProjector
        {
            get
            {
                return null;
            }
        }

        public BlobShadowVisibilityConditions CurrentBlobShadowVisibilityConditions
        {
            get
            {
                return _currentCurrentBlobShadowVisibilityConditions;
            }

            // Every assignment immediately shows the shadow only if all flags in All are set.
            // ShadowView must therefore be injected before the first assignment, which happens in
            // Initialize.
            set
            {
                _currentCurrentBlobShadowVisibilityConditions = value;

                ShadowView.SetShadowActive(BlobShadowProjector, _currentCurrentBlobShadowVisibilityConditions == BlobShadowVisibilityConditions.All);
            }
        }

        private BlobShadowVisibilityConditions _currentCurrentBlobShadowVisibilityConditions = 0;


        /// <summary>
        /// Enabled only when the entity's chunklet is near the player and either has a mesh or is
        /// empty; a destroyed view is left unchanged.
        /// </summary>
        public virtual void CheckVisibility()
        {
            if (IsDestroyed) return;

            IChunklet chunklet = _modelEntity.Map.GetChunkletData(Chunklet.ToChunkletPosition(_modelEntity.Position3I));
            Enabled = chunklet.NearPlayer && (!chunklet.IsMeshEmpty || chunklet.IsEmpty);
        }

        public virtual void Initialize(long id, pMapPosition mapPosition, pMapEntity mapEntity)
        {
            MapEntity.Id = id;
            MapEntity.Rotation = new Vector3(mapEntity.position.pitch * 1.4055399f, mapEntity.position.yaw * 1.4055399f, 0.0f);
            MapEntity.SetPositionAndBounds(Chunk.ToWorldPosition(mapPosition));
            MapEntity.SetServerPosition(mapPosition);
            // NextPosition starts at the spawn position, so the first update has nothing to
            // interpolate.
            NextPosition = MapEntity.Position;

            Obj.Transform.Position = MapEntity.Position;
            Obj.Transform.Rotation = Quaternion.Euler(mapEntity.position.pitch * 1.4055399f, mapEntity.position.yaw * 1.4055399f, 0);
            IsInitialized = true;

            // Adds one shadow flag; the shadow stays hidden until every other flag in All is set
            // too.
            CurrentBlobShadowVisibilityConditions |= BlobShadowVisibilityConditions.NotInvisibilityEffect;
        }

        public virtual void MoveTo(Vector3 mpPosition, Vector3 mpRotation, bool isInstant)
        {
            if (!IsInitialized || IsDestroyed) return;

            if (_modelEntity.IsVisible && !isInstant)
            {
                // An update within TargetReachedRadius of the last accepted one, in both position
                // and rotation, is dropped. A horizontal change starts the walk animation; a
                // change that is only vertical or rotational while walking completes it.
                if (!LastReceivedPosition.EqualToWithPrecision(mpPosition, TargetReachedRadius) || !LastReceivedRotation.EqualToWithPrecision(mpRotation, TargetReachedRadius))
                {
                    Vector2 lastReceivedPositionV2 = LastReceivedPosition.ToV2ByAxis();
                    Vector2 mpPositionV2 = mpPosition.ToV2ByAxis();

                    bool isHorizontalPositionEquals = lastReceivedPositionV2.EqualToWithPrecision(mpPositionV2, TargetReachedRadius);

                    if (!IsMovingAnimationStarted && !isHorizontalPositionEquals)
                    {
                        OnMovementStarted();
                        IsMovingAnimationStarted = true;
                    }
                    else if (IsMovingAnimationStarted && isHorizontalPositionEquals)
                    {
                        OnMovementCompleted();
                        IsMovingAnimationStarted = false;
                    }

                    // The per-frame update consumes queued targets one at a time, taking the next
                    // only after the current one is reached.
                    _positionsQueue.Enqueue(new MapEntityPosition
                    {
                        Position = mpPosition,
                        Rotation = mpRotation
                    });

                    LastReceivedPosition = mpPosition;
                    LastReceivedRotation = mpRotation;
                    IsMoving = true;
                }
            }
            else
            {
                // Invisible or instant: model, transform and targets are set at once and
                // completion is reported; the queue and IsMoving are left as they are.
                Obj.Transform.Position = mpPosition;
                NextPosition = mpPosition;
                _modelEntity.SetPositionAndBounds(NextPosition);
                LastReceivedPosition = mpPosition;
                CheckPositionChange();

                Obj.Transform.Rotation = Quaternion.Euler(mpRotation);
                _modelEntity.Rotation = mpRotation;
                NextRotation = mpRotation;

                OnMovementCompleted();
            }
        }

        /// <summary>
        /// Clearing _needNextMovePosition means a later queued target is taken only after the
        /// entity reaches the current NextPosition.
        /// </summary>
        public void ResetMovement()
        {
            _positionsQueue.Clear();
            IsMoving = false;
            IsMovingAnimationStarted = false;
            _needNextMovePosition = false;
        }

        public virtual void UpdateEntityInfo(long id, pMapEntity mapEntity)
        {
        }

        public virtual void VisualizeDamage(Color color)
        {
        }

        /// <summary>
        /// The first call clears subscribers and flags; a repeated call logs an error but still
        /// runs the base release.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            if (!IsDestroyed)
            {
                IsInitialized = false;
                PositionChanged = null;
                IsDestroyed = true;
                MovementCompleted = null;
            }
            else
            {
                SLogger.LogError("This shouldn't happen! [MapEntityView.Release]");
            }

            return base.Release();
        }

        /// <summary>
        /// Replaces the base smoothing without calling it, so EntityView's per-frame easing never
        /// runs for map entities. Nothing happens unless IsMoving and Enabled are both true.
        /// </summary>
        public override void UnityEventServiceOnUpdate()
        {
            if (!IsMoving || !Enabled) return;

            if (_positionsQueue.Count > 0 && _needNextMovePosition)
            {
                _needNextMovePosition = false;
                MapEntityPosition nextMapEntity = _positionsQueue.Dequeue();

                NextPosition = nextMapEntity.Position;
                NextRotation = nextMapEntity.Rotation;

                _currentPosition = _modelEntity.Position;
                _currentRotation = Quaternion.Euler(_modelEntity.Rotation);
                // Example: with 10 moves per second and 3 targets still queued, lerp grows at 30
                // per second and the segment takes about 33 ms instead of 100 ms.
                _currentMultiplication = _positionsQueue.Count == 0 ? 1 : _positionsQueue.Count;

                if (_positionsQueue.Count == 0)
                {
                    _stopAnimationTime = Time.time;
                }

                // Starting one frame back means the first frame already advances by one deltaTime
                // instead of 0.
                _timeStartedLerping = Time.time - Time.deltaTime;
            }

            if (!_modelEntity.Position.EqualToWithPrecision(NextPosition, TargetReachedRadius) ||
                !_modelEntity.Rotation.EqualToWithPrecision(NextRotation, TargetReachedRadius))
            {
                // lerp measures progress from _currentPosition to NextPosition. Past 1, the model
                // is set straight to the target, and the next frame's reached branch snaps the
                // transform.
                float lerp = (Time.time - _timeStartedLerping) * (MinTimeBetweenMoveActionInverted * _currentMultiplication);

                if (lerp <= 1f)
                {
                    Vector3 nextPosition = Vector3.Lerp(_currentPosition, NextPosition, lerp);

                    // Distance covered this frame per second, halved, and negative when moving
                    // against the facing; for example, 0.1 units in 0.02 s gives 2.5.
                    WalkAnimationSpeed = Vector3.Distance(_modelEntity.Position, nextPosition) / Time.deltaTime * WalkAnimSpeedModifier * (IsMoveBackward(nextPosition) ? -1 : 1);

                    _modelEntity.SetPositionAndBounds(nextPosition);
                    Obj.Transform.Position = nextPosition;

                    Quaternion nextRotation = Quaternion.Lerp(_currentRotation, Quaternion.Euler(NextRotation), lerp);

                    _modelEntity.Rotation = nextRotation.eulerAngles;
                    Obj.Transform.Rotation = nextRotation;
                }
                else
                {
                    WalkAnimationSpeed = 1;
                    _modelEntity.SetPositionAndBounds(NextPosition);
                    _modelEntity.Rotation = NextRotation;
                }
            }
            else
            {
                WalkAnimationSpeed = 1;
                _needNextMovePosition = true;
                _modelEntity.SetPositionAndBounds(NextPosition);
                _modelEntity.Rotation = NextRotation;
                Obj.Transform.Position = NextPosition;
                Obj.Transform.Rotation = Quaternion.Euler(NextRotation);

                // Walking ends only when nothing is queued and more than 0.2 s have passed since
                // the last target was taken with an empty queue, so short gaps between server
                // updates keep the animation running.
                if (_positionsQueue.Count == 0 && IsMoving && Time.time - _stopAnimationTime > DelayStopWalkAnimation)
                {
                    IsMoving = false;
                    IsMovingAnimationStarted = false;
                    OnMovementCompleted();
                }
            }

            CheckPositionChange();
        }

        protected virtual void OnMovementCompleted()
        {
            if (MovementCompleted != null) MovementCompleted(this);
        }

        protected virtual void OnMovementStarted()
        {}

        /// <summary>
        /// Leaving view finishes any interpolation at once and drops the queue; while IsVisible is
        /// false, MoveTo snaps instead of queueing.
        /// </summary>
        protected virtual void VisibilityCheckerOnInvisible()
        {
            _modelEntity.IsVisible = false;

            IsMoving = false;
            IsMovingAnimationStarted = false;
            _modelEntity.SetPositionAndBounds(NextPosition);
            _modelEntity.Rotation = NextRotation;
            Obj.Transform.Position = NextPosition;
            Obj.Transform.Rotation = Quaternion.Euler(NextRotation);
            OnMovementCompleted();

            _positionsQueue.Clear();
        }

        protected virtual void VisibilityCheckerOnVisible()
        {
            _modelEntity.IsVisible = true;
        }

        public void CheckPositionChange()
        {
            // PositionChanged receives the previous block cell; the current one is still readable
            // from MapEntity.
            if (LastBlockPosition != _modelEntity.Position3I)
            {
                OnPositionChanged(LastBlockPosition);

                LastBlockPosition = _modelEntity.Position3I;

                SLogger.Log(SLogger.LogComponents.Mobs, () => "MapEntity Position changed - LastBlockPosition: " + LastBlockPosition + "; CurrentPosition: " + _modelEntity.Position3I);
            }
        }

        private void OnPositionChanged(Vector3i lastPosition)
        {
            if (PositionChanged != null) PositionChanged(this, lastPosition);
        }

        /// <summary>
        /// Sets or clears only the NotInFog flag and keeps the others; the setter then reevaluates
        /// the shadow.
        /// </summary>
        public void SetFogConditionForShadow(bool state)
        {
            if (state)
            {
                CurrentBlobShadowVisibilityConditions |= BlobShadowVisibilityConditions.NotInFog;
            }
            else
            {
                CurrentBlobShadowVisibilityConditions &= ~BlobShadowVisibilityConditions.NotInFog;
            }
        }

        /// <summary>
        /// Sets or clears only the EnableInOptions flag, with the same reevaluation.
        /// </summary>
        public void SetOptionsConditionForShadow(bool state)
        {
            if (state)
            {
                CurrentBlobShadowVisibilityConditions |= BlobShadowVisibilityConditions.EnableInOptions;
            }
            else
            {
                CurrentBlobShadowVisibilityConditions &= ~BlobShadowVisibilityConditions.EnableInOptions;
            }
        }

        /// <summary>
        /// Compares the horizontal move direction with the facing quadrant taken from the Y
        /// rotation. Moving opposite to the facing counts as backward; moving sideways, or a
        /// direction outside the four cases, does not.
        /// </summary>
        private bool IsMoveBackward(Vector3 targetPosition)
        {
            Vector2 targetMoveDirection = (targetPosition - Obj.Transform.Position).normalized.ToV2ByAxis();
            float rotationRadYAxis = (_modelEntity.Rotation.y * Mathf.Deg2Rad) % (Mathf.PI * 2.0f);

            switch (rotationRadYAxis.GetCardinalDirectionByRotation())
            {
                case CardinalDirections.North:
                    {
                        return targetMoveDirection.y < 0.0f;
                    }

                case CardinalDirections.South:
                    {
                        return targetMoveDirection.y > 0.0f;
                    }

                case CardinalDirections.East:
                    {
                        return targetMoveDirection.x < 0.0f;
                    }

                case CardinalDirections.West:
                    {
                        return targetMoveDirection.x > 0.0f;
                    }
            }

            return false;
        }
    }
}
