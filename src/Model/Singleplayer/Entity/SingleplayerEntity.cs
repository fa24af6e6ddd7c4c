/*
 * Base for single-player entities. It wraps a MovingEntityComponent that holds motion, collision
 * and liquid state, and drives updates from the time controller's tick. SetActive toggles Enable
 * and Disable, which subscribe and unsubscribe the tick handler. Each tick calls OnEntityUpdate
 * while Enabled, and the base update syncs Position from the bounding box and raises
 * TransformChanged when position or yaw has moved. Subclasses supply EntityType, size and extra
 * behaviour, while position, motion, rotation, fall distance and the ground flag round-trip
 * through NBT.
 */
using System;
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Service.Singleplayer;
using Planet.Service.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using protocol;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity
{
    public abstract class SingleplayerEntity : Planet.Model.Entity.Entity, ISingleplayerEntity
    {
        /// <summary>
        /// Minimum wall-clock gap, in milliseconds, between true results of CheckMoveEventPeriod.
        /// </summary>
        public const int EntityMovesIntervalMs = 200;
        protected readonly IToolsService ToolsService;
        private long _lastMoveTime;
        private Vector3 _lastSentPosition;
        private float _lastSentRotationY;
        protected IMovingEntityComponent MovingEntityComponent;

        public abstract EntityType EntityType { get; }

        protected float MoveSpeed = 0.7f;

        protected SingleplayerEntity(IMap map, IToolsService toolsService) : base(map)
        {
            ToolsService = toolsService;
            MovingEntityComponent = new MovingEntityComponent(this, map, toolsService);
        }

        #region ISingleplayerEntity implementation

        public virtual bool CanBeCollidedWith
        {
            get { return false; }
        }

        public virtual bool CanBePushed
        {
            get { return false; }
        }

        /// <summary>
        /// Clears both event lists and detaches the tick handler, so the time controller no longer
        /// calls into this entity.
        /// </summary>
        public virtual IList<IReleasable> Release()
        {
            TransformChanged = null;
            Destroy = null;
            ToolsService.TimeController.Tick -= TimeControllerOnTick;
            return new List<IReleasable>();
        }

        public override Vector3 Position
        {
            get { return base.Position; }
            set
            {
                base.Position = value;
                // Keeping ChunkPosition in step with Position lets CheckPositionChange test
                // whether the entity's chunk is loaded.
                ChunkPosition = Vector3i.Unity2MapPosition(value).ToChunkPosition();
            }
        }

        public Vector2i ChunkPosition { get; set; }

        public float FallDistance
        {
            get { return MovingEntityComponent.FallDistance; }
            set { MovingEntityComponent.FallDistance = value; }
        }

        public virtual bool IsActive { get; protected set; }

        public bool IsCollidedHorizontally
        {
            get { return MovingEntityComponent.IsCollidedHorizontally; }
        }

        public bool IsCollidedVertically
        {
            get { return MovingEntityComponent.IsCollidedVertically; }
        }

        public bool IsGrounded
        {
            get { return MovingEntityComponent.IsGrounded; }
        }

        public bool IsInLava
        {
            get { return MovingEntityComponent.IsInLava; }
        }

        public bool IsInWater
        {
            get { return MovingEntityComponent.IsInWater; }
        }

        public bool IsJumping { get; set; }

        public bool IsMoveBackward
        {
            get { return MovingEntityComponent.IsMoveBackward; }
        }

        public bool IsMoveDown { get; set; }

        public virtual bool IsOnLadder
        {
            get { return MovingEntityComponent.IsOnLadder; }
        }

        public bool IsVisible { get; set; }

        public Vector3 Motion
        {
            get { return MovingEntityComponent.Motion; }
            set { MovingEntityComponent.Motion = value; }
        }

        public float MoveForward { get; set; }

        public float MoveStrafing { get; set; }

        public bool NoClip
        {
            get { return MovingEntityComponent.NoClip; }
            set { MovingEntityComponent.NoClip = value; }
        }

        public int SafeDistance
        {
            get { return MovingEntityComponent.SafeDistance; }
        }

        public virtual int SearchRange
        {
            get { return 16; }
        }

        public pMapEntityType SingleplayerEntityType { get; set; }

        public event Action<ISingleplayerEntity, bool> Destroy;
        public event Action<long, Vector3, float, float> TransformChanged;

        public virtual void AddVelocity(Vector3 velocity)
        {
            MovingEntityComponent.Motion += velocity;
        }

        public virtual void DamageEntity(float damage, pDamageType type, ISingleplayerEntity source = null)
        {
        }

        /// <summary>
        /// Returns a squared distance with no square root, so compare it against squared ranges.
        /// </summary>
        public float GetDistanceSqr(float x, float y, float z)
        {
            float dx = Position.x - x;
            float dy = Position.y - y;
            float dz = Position.z - z;
            return dx * dx + dy * dy + dz * dz;
        }

        public float GetDistanceSqrToEntity(ISingleplayerEntity entity)
        {
            float dx = Position.x - entity.Position.x;
            float dy = Position.y - entity.Position.y;
            float dz = Position.z - entity.Position.z;
            return dx * dx + dy * dy + dz * dz;
        }

        public virtual int GetMaxRequiredSpawnLight()
        {
            return 15;
        }

        public virtual int GetMinRequiredSpawnLight()
        {
            return 0;
        }

        public virtual void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType)
        {
            // HalfWidth comes from the subclass Width override; for example, 0.25 gives 0.125.
            HalfWidth = Width * 0.5f;
            IsGravity = true;

            Id = id;
            SingleplayerEntityType = mapEntityType;
            SetPositionAndBounds(position);
            Rotation = new Vector3(0, rotation, 0);
        }

        public virtual void LoadEntity(NbtCompound entityTag)
        {
            SetPositionAndBounds(entityTag.Get<NbtList>("Pos").ToVector3());
            Motion = entityTag.Get<NbtList>("Motion").ToVector3();
            Vector2 r = entityTag.Get<NbtList>("Rotation").ToVector2();
            // Saved rotation holds yaw first and pitch second, so the components are swapped back
            // into (pitch, yaw, 0) and scaled by a constant.
            Rotation = new Vector3(r.y * 1.4055399f, r.x * 1.4055399f, 0);

            // FallDistance is optional in saved data and keeps its current value when absent.
            if (entityTag.Tags.Exists(t => t.Query<NbtFloat>("/FallDistance") != null))
            {
                FallDistance = entityTag.Get<NbtFloat>("FallDistance").Value;
            }

            IsGravity = entityTag.Get<NbtByte>("OnGround").Value == 1;
            // The id comes fresh from the generator rather than from saved data.
            Id = MapEntityIdGenerator.NextId;
        }

        public virtual void WriteEntity(NbtCompound nbtCompound)
        {
            nbtCompound.Tags.Add(new NbtList("Pos", new[] { Position.x, Position.y, Position.z }.ToNbtList().Tags, NbtTagType.TAG_Compound));
            nbtCompound.Tags.Add(new NbtList("Motion", new[] { Motion.x, Motion.y, Motion.z }.ToNbtList().Tags, NbtTagType.TAG_Compound));
            // Stored as [yaw, pitch], each scaled by a constant; LoadEntity applies its own scale
            // and swaps them back.
            nbtCompound.Tags.Add(new NbtList("Rotation", new[] { GetCurrentRotationY() * 40.76433f,
                GetCurrentRotationX() * 40.76433f }.ToNbtList().Tags, NbtTagType.TAG_Compound));
            nbtCompound.Tags.Add(new NbtByte("OnGround", (byte) (IsGravity ? 1 : 0)));
            nbtCompound.Tags.Add(new NbtFloat("FallDistance", FallDistance));
            nbtCompound.Tags.Add(new NbtString("Id", EntityType.ToString()));
        }

        public virtual void Move(Vector2 position)
        {
        }

        public virtual bool NeedToBeSave()
        {
            return true;
        }

        public virtual void SetActive(bool isActive)
        {
            // A call with the current state returns early, so this path does not subscribe the
            // tick handler twice.
            if (isActive == IsActive) return;
            IsActive = isActive;
            if (IsActive)
            {
                Enable();
            }
            else
            {
                Disable();
            }
        }

        public virtual void SetPosition(Vector3 worldPosition)
        {
            SetPositionAndBounds(worldPosition);
        }

        public virtual void Stop()
        {
        }

        #endregion

        protected void TimeControllerOnTick()
        {
            if (Enabled)
            {
                OnEntityUpdate();
            }
        }

        public virtual void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType, bool isSurvival)
        {
            Initialize(id, position, rotation, mapEntityType);
        }

        protected virtual void CheckPositionChange()
        {
            // Position is taken as the bottom centre of the bounding box.
            var current = new Vector3(BoundingBox.Center.x, BoundingBox.MinY, BoundingBox.Center.z);
            Position = current;
            float currentRotationY = GetCurrentRotationY();
            // Fires when the position differs from the last sent one or yaw has moved by at least
            // 0.01.
            if (!_lastSentPosition.EqualTo(current) || MathU.Abs(currentRotationY - _lastSentRotationY) >= 0.01f)
            {
                // If the chunk is not loaded, nothing is recorded, so the change is tried again on
                // the next tick.
                if (!Map.IsChunkPresent(ChunkPosition)) return;
                _lastSentPosition = current;
                _lastSentRotationY = currentRotationY;
                OnTransformChanged(current, (int) Rotation.y, (int) Rotation.x);
            }
        }

        protected virtual void Disable()
        {
            Enabled = false;
            ToolsService.TimeController.Tick -= TimeControllerOnTick;
        }

        protected virtual void Enable()
        {
            Enabled = true;
            ToolsService.TimeController.Tick += TimeControllerOnTick;
        }

        protected virtual void OnDestroy(bool killed = false)
        {
            if (Destroy != null)
            {
                Destroy(this, killed);
            }
        }

        protected virtual void OnEntityUpdate()
        {
            CheckPositionChange();
        }

        protected virtual void OnTransformChanged(Vector3 entityPos, int yaw, int pitch)
        {
            Action<long, Vector3, float, float> handler = TransformChanged;
            if (handler != null) handler(Id, entityPos, yaw, pitch);
        }

        public bool CheckMoveEventPeriod()
        {
            // Uses wall-clock milliseconds, not game ticks. A true result restarts the 200 ms
            // window: true at 1000 ms means false until 1200 ms.
            bool update = DateTime.UtcNow.Ticks/TimeSpan.TicksPerMillisecond - _lastMoveTime >= EntityMovesIntervalMs;
            if (update)
            {
                _lastMoveTime = DateTime.UtcNow.Ticks/TimeSpan.TicksPerMillisecond;
            }
            return update;
        }
    }
}
