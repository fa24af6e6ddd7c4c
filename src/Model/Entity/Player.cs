/*
 * Models the player on the block map. It tracks health, rotation, position and input flags, and
 * answers questions about what the body touches by reading block data from the map. Movement and
 * collision state live in a MovingEntityComponent built in the constructor, and several properties
 * just forward to it. Setting Position also recomputes ChunkPosition, which IsInSpawnZone then
 * reads. Health changes, damage and falls are reported through the HealthsChanged, Damaged and
 * EntityFalling events, and Release clears all three.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Model.Options;
using Planet.Model.StatusEffects;
using Planet.Service.Tools;
using Planet.Tools.Map;
using protocol;
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Model.Entity
{
    /// <summary>
    ///  Controllable player
    /// </summary>
    public class Player : Entity, IPlayer
    {
	    /// <summary>
	    /// This is the only factor in MaxWalkSpeedMultiplier, so it scales LandMovementFactor
	    /// directly.
	    /// </summary>
	    private const float BaseSpeedMultiplier = 1f;
	    /// <summary>
	    /// Starting value for MinTimeBetweenMoveActionMilliseconds; the public setter can change it
	    /// later.
	    /// </summary>
	    private const int DefaultMinTimeBetweenMoveActionMilliseconds = 1000;

	    /// <summary>
	    /// Supplies the player's Id and is read nowhere else in the class.
	    /// </summary>
	    private readonly IAccount _account;
	    private int _health;

		/// <summary>
		/// The moving component is given this instance, so its motion, grounded and liquid flags
		/// describe this player. SpeedMultiplier and GameModeSpeedMultiplier are not set here and
		/// start at 0.
		/// </summary>
		public Player(IMap map, IAccount account, IToolsService toolsService) : base(map)
		{
			_account = account;
			MinTimeBetweenMoveActionMilliseconds = DefaultMinTimeBetweenMoveActionMilliseconds;
			MovingEntityComponent = new MovingEntityComponent(this, map, toolsService);
			StatusEffects = new Dictionary<pStatusEffectType, StatusEffect>();
        }

        public IMovingEntityComponent MovingEntityComponent { get; protected set; }
        public float SpeedMultiplier { get; set; }
        public float GameModeSpeedMultiplier { get; set; }
        public bool InBattle { get; set; }
        public int MinTimeBetweenMoveActionMilliseconds { get; set; }

        /// <summary>
        /// Eye height above Position: 1.6 on a body that is 1.8 tall.
        /// </summary>
        public Vector3 EyeOffset { get { return new Vector3(0, 1.6f, 0); } }

        /// <summary>
        /// Landing in water or lava is exempt; both checks read the map on every call.
        /// </summary>
        public bool CanReceiveFallDamage { get { return !IsInWater && !IsInLava; } }

        public override float Width { get { return 0.6f; } }

        public event Action Damaged;

        protected void OnDamaged()
        {
            var handler = Damaged;
            if (handler != null) handler();
        }

        /// <summary>
        ///     True when player is sneaking
        /// </summary>
        public bool IsSneaking { get; set; }

        /// <summary>
        /// Raises EntityFalling only while gravity applies. Fractional distances round up, so a 2.3
        /// block fall is reported as 3 and a 0.2 block fall as 1.
        /// </summary>
        public override void Fall(float fallBlockCount)
        {
            if (IsGravity)
                OnEntityFalling(MathU.CeilToInt(fallBlockCount));
        }

        public override float Height { get { return 1.8f; } }

        /// <summary>
        /// Health is not clamped and may go below zero, which makes IsAlive false. Damaged fires
        /// even when damage is 0, but HealthsChanged does not, because the value is unchanged.
        /// </summary>
        public void Damage(int damage)
        {
            Health -= damage;
            OnDamaged();
        }

        public event Action<int> EntityFalling;
        public event Action<int> HealthsChanged;

        public void MoveEntity(float motionX, float motionY, float motionZ)
        {
            MovingEntityComponent.MoveEntity(motionX, motionY, motionZ);
        }

        /// <summary>
        /// Clears the distance stored in the moving component, so the next fall is measured from
        /// this point.
        /// </summary>
        public void ResetFallDistance()
        {
            MovingEntityComponent.FallDistance = 0;
        }

        public bool IsAlive { get { return _health > 0; } }

        public int Health
        {
            get { return _health; }
            set
            {
                // Skipping equal values keeps HealthsChanged from firing on assignments that
                // change nothing.
                if (_health == value) return;
                _health = value;
                OnHealthsChanged(value);
            }
        }

        public override float StepHeight { get { return 1f; } }

        public Vector3 Motion { get { return MovingEntityComponent.Motion; } set { MovingEntityComponent.Motion = value; } }

        public bool IsGrounded { get { return MovingEntityComponent.IsGrounded; } }

        public bool IsCollidedHorizontally { get { return MovingEntityComponent.IsCollidedHorizontally; } }

        public bool IsCollidedVertically { get { return MovingEntityComponent.IsCollidedVertically; } }

        /// <summary>
        /// Head stays null until this is called.
        /// </summary>
        public void InitializeHeadTransform(ITransform head)
        {
            Head = head;
        }

        public ITransform Head { get; private set; }

        /// <summary>
        /// eulerAngles.y is in degrees and is converted to radians. The modulo folds a full turn
        /// back to 0, so 90 degrees gives about 1.571 and 360 gives 0.
        /// </summary>
        public override float GetCurrentRotationY()
        {
            return (Rotation.eulerAngles.y * Mathf.Deg2Rad) % (Mathf.PI * 2);
        }

        public override float GetCurrentRotationX()
        {
            return (Rotation.eulerAngles.x * Mathf.Deg2Rad) % (Mathf.PI * 2);
        }

        public Quaternion Rotation { get; set; }

        /// <summary>
        /// Each assignment recomputes ChunkPosition from the integer position, and this setter is
        /// the only place ChunkPosition changes.
        /// </summary>
        public override Vector3 Position
        {
            get { return base.Position; }
            set
            {
                base.Position = value;
                ChunkPosition = Chunk.ToChunkPosition(Position3I);
            }
        }

        public const float MaxFallSpeed = 20f;

        /// <summary>
        /// Samples a single block, the cell at the floor of X and Z at the height of the
        /// bounding-box bottom, and compares its id with two fixed ids.
        /// </summary>
        public bool IsOnLadderOrOnVines
        {
            get
            {
                var x = MathU.FloorToInt(Position.x);
                var y = MathU.FloorToInt(BoundingBox.MinY);
                var z = MathU.FloorToInt(Position.z);
                var blockData = Map.GetBlockData(x, y, z);
                return blockData.Id == 65 || blockData.Id == 106;
            }
        }

        /// <summary>
        /// Each side of the box is moved inward by 0.001, so a face lying exactly on a block
        /// boundary does not pull in the neighbouring block. For example, MaxX 5.0 gives
        /// floor(4.999) = 4. The scan returns on the first lava or fire material it finds.
        /// </summary>
        public bool IsFlammable
        {
            get
            {
                var minX = MathU.FloorToInt(BoundingBox.MinX + 0.001f);
                var minY = MathU.FloorToInt(BoundingBox.MinY + 0.001f);
                var minZ = MathU.FloorToInt(BoundingBox.MinZ + 0.001f);
                var maxX = MathU.FloorToInt(BoundingBox.MaxX - 0.001f);
                var maxY = MathU.FloorToInt(BoundingBox.MaxY - 0.001f);
                var maxZ = MathU.FloorToInt(BoundingBox.MaxZ - 0.001f);

                for (var x = minX; x <= maxX; x++)
                    for (var z = minZ; z <= maxZ; z++)
                    {
                        // The chunk is looked up once per column. The local position then moves up
                        // one cell for each y.
                        var chunk = Map.GetChunk(Chunk.ToChunkPosition(x, z));
                        var localPosition = Chunk.ToLocalPosition(x, minY, z);
                        for (var y = minY; y <= maxY; y++)
                        {
                            var block = Map.GetBlock(chunk.GetBlockData(localPosition.X, localPosition.Y, localPosition.Z).Id);
                            localPosition += Vector3i.Up;
                            // Materials are compared by reference, so only the shared
                            // BlockMaterial.Lava and BlockMaterial.Fire instances match. An id
                            // that gives a null block is skipped.
                            if (block == null || !ReferenceEquals(block.Material, BlockMaterial.Lava) && !ReferenceEquals(block.Material, BlockMaterial.Fire))
                                continue;
                            return true;
                        }
                    }
                return false;
            }
        }

        /// <summary>
        /// Insets of 0.1 horizontally and 0.4 vertically mean the box must overlap lava well before
        /// it counts. A box from y 10.0 to 11.8 checks rows floor(10.4) = 10 through floor(11.4) =
        /// 11.
        /// </summary>
        public bool IsBoundingBoxInLava
        {
            get
            {
                var minX = MathU.FloorToInt(BoundingBox.MinX + 0.1f);
                var minY = MathU.FloorToInt(BoundingBox.MinY + 0.4f);
                var minZ = MathU.FloorToInt(BoundingBox.MinZ + 0.1f);
                var maxX = MathU.FloorToInt(BoundingBox.MaxX - 0.1f);
                var maxY = MathU.FloorToInt(BoundingBox.MaxY - 0.4f);
                var maxZ = MathU.FloorToInt(BoundingBox.MaxZ - 0.1f);

                for (var x = minX; x <= maxX; x++)
                    for (var z = minZ; z <= maxZ; z++)
                    {
                        var chunk = Map.GetChunk(Chunk.ToChunkPosition(x, z));
                        var localPosition = Chunk.ToLocalPosition(x, minY, z);
                        for (var y = minY; y <= maxY; y++)
                        {
                            var block = Map.GetBlock(chunk.GetBlockData(localPosition.X, localPosition.Y, localPosition.Z).Id);
                            localPosition += Vector3i.Up;
                            if (block == null || !ReferenceEquals(block.Material, BlockMaterial.Lava))
                                continue;
                            return true;
                        }

                    }
                return false;
            }
        }

        /// <summary>
        /// Unlike the other scans, MinY is lowered by 0.001. A box resting at y 10.0 therefore also
        /// checks row 9, the block under the feet. Any block with id 81 in the range returns true.
        /// </summary>
        public bool IsCollidedWithCactus
        {
            get
            {
                var minX = MathU.FloorToInt(BoundingBox.MinX + 0.001f);
                var minY = MathU.FloorToInt(BoundingBox.MinY - 0.001f);
                var minZ = MathU.FloorToInt(BoundingBox.MinZ + 0.001f);
                var maxX = MathU.FloorToInt(BoundingBox.MaxX - 0.001f);
                var maxY = MathU.FloorToInt(BoundingBox.MaxY - 0.001f);
                var maxZ = MathU.FloorToInt(BoundingBox.MaxZ - 0.001f);

                for (var x = minX; x <= maxX; x++)
                    for (var z = minZ; z <= maxZ; z++)
                    {
                        var chunk = Map.GetChunk(Chunk.ToChunkPosition(x, z));
                        var localPosition = Chunk.ToLocalPosition(x, minY, z);
                        for (var y = minY; y <= maxY; y++)
                        {
                            var block = Map.GetBlock(chunk.GetBlockData(localPosition.X, localPosition.Y, localPosition.Z).Id);
                            localPosition += Vector3i.Up;
                            if (block == null || block.Id != 81)
                                continue;
                            return true;
                        }
                    }
                return false;
            }
        }

        /// <summary>
        /// Determines whether the player is pulling a bow.
        /// </summary>
        /// <value><c>true</c> if pulling bow; otherwise, <c>false</c>.</value>
        public bool IsBowPulling { get; set; }

        /// <summary>
        ///     True when moving down
        /// </summary>
        public bool IsMoveDown { get; set; }

        /// <summary>
        /// Relies on ChunkPosition being current, which the Position setter ensures.
        /// </summary>
        public bool IsInSpawnZone { get { return Map.GetChunk(ChunkPosition).IsSpawnChunk; } }

        /// <summary>
        ///     True when jumping pressed
        /// </summary>
        public bool IsJumping { get; set; }

        /// <summary>
        ///     Move vertical direction
        /// </summary>
        public float MoveForward { get; set; }

        /// <summary>
        ///     Move horizontal direction
        /// </summary>
        public float MoveStrafing { get; set; }

        /// <summary>
        ///     True whenever player moves
        /// </summary>
        public bool Moving { get { return !MathU.Approximately(MoveForward, 0f, 0.001f) || !MathU.Approximately(MoveStrafing, 0f, 0.001f); } }

        /// <summary>
        ///     In which chunk player is
        /// </summary>
        public Vector2i ChunkPosition { get; private set; }

        public Vector3 NextPosition { get { return MovingEntityComponent.NextPosition; } set { MovingEntityComponent.NextPosition = value; } }

        /// <summary>
        ///     Current attack ticks.
        /// </summary>
        public int CurrentAttackTicks { get; set; }

        public bool IsDigging { get; set; }

        public bool IsEating { get; set; }

        public bool IsMoveBackward { get { return MovingEntityComponent.IsMoveBackward; } }

        public static float MaxWalkSpeedMultiplier { get { return BaseSpeedMultiplier; } }

        /// <summary>
        /// With SpeedMultiplier 1.3 and gravity on, the factor is 0.1 × 1 × 1.3 = 0.13. With
        /// gravity off and GameModeSpeedMultiplier 2, it doubles to 0.26.
        /// </summary>
        public float LandMovementFactor
        {
            get
            {
                return 0.1f * MaxWalkSpeedMultiplier * SpeedMultiplier * (IsGravity ? 1f : GameModeSpeedMultiplier);
            }
        }

        /// <summary>
        /// Just return MovingEntityComponent.IsInLava || Position is in lava.
        /// </summary>
        public bool IsInLava
        {
            // The map check reads the cell one above the integer position, the same cell
            // IsHeadInWater uses.
            get
            {
                return MovingEntityComponent.IsInLava || ReferenceEquals(Map.GetBlockMaterial(Position3I.X, Position3I.Y + 1, Position3I.Z), BlockMaterial.Lava);
            }
        }

        /// <summary>
        /// Return true if feet or head is in water
        /// </summary>
        public bool IsInWater
        {
            get
            {
                // Reads the block in the feet cell; id 118 counts only when its metadata is above
                // 0.
                var blockData = Map.GetBlockData(Position3I);
                return MovingEntityComponent.IsInWater ||
                    IsHeadInWater ||
                    (blockData.Id == 118 && blockData.Metadata > 0);
            }
        }

        /// <summary>
        /// Return true if head is in water
        /// </summary>
        public bool IsHeadInWater { get { return ReferenceEquals(Map.GetBlockMaterial(Position3I.X, Position3I.Y + 1, Position3I.Z), BlockMaterial.Water); } }

        public bool HorizontalMovementMode { get; set; }

        public float JumpVelocity { get; set; }

        /// <summary>
        /// The Id comes from the account, not from the map entity.
        /// </summary>
        public override long Id { get { return _account.PlayerId; } }

        public BlockData GetBlockStandingOn()
        {
            // Probes a point 0.1 below the position, which lies inside the block beneath the feet
            // rather than on its top face.
            return Map.GetBlockData(Vector3i.Unity2MapPosition(Position - new Vector3(0, 0.1f, 0)));
        }

        /// <summary>
        /// Uses the radians from GetCurrentRotationY, not the head transform.
        /// </summary>
        public CardinalDirections GetPlayerDirection()
        {
            var radiansRotationY = GetCurrentRotationY();
            return radiansRotationY.GetCardinalDirectionByRotation();
        }

        protected virtual void OnHealthsChanged(int value)
        {
            var handler = HealthsChanged;
            if (handler != null) handler(value);
        }

        public Dictionary<pStatusEffectType, StatusEffect> StatusEffects { get; private set; }

        public bool IsFoodPoisoned 
        {
            get 
            {
                // Only the presence of the key matters; the stored StatusEffect is not inspected.
                return StatusEffects.ContainsKey(pStatusEffectType.FOOD_POISONING);
            }
        }

        public bool IsPoisoned
        {
            get
            {
                return StatusEffects.ContainsKey(pStatusEffectType.POISON);
            }
        }

        /// <summary>
        /// Removes every handler from the three events. It returns null rather than a list of
        /// further releasables.
        /// </summary>
        public IList<IReleasable> Release()
        {
            Damaged = null;
            EntityFalling = null;
            HealthsChanged = null;
            return null;
        }

        private void OnEntityFalling(int fallBlockCount)
        {
            var handler = EntityFalling;
            if (handler != null) handler(fallBlockCount);
        }
    }
}
