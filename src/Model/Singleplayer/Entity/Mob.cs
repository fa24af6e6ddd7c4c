/*
 * Base behaviour for every mob: it turns movement input, AI tasks and physics into motion each
 * tick, and it handles damage, revenge targeting, a home radius, loot and saving the skin.
 * Initialize must run before any update or damage, because it creates the task lists and the move,
 * jump and path helpers that those code paths call. Each OnEntityUpdate runs the base update and
 * the cactus tick, then OnLivingUpdate. OnLivingUpdate decays the timers, runs the AI chain when
 * IsAiEnabled, applies jumping, and ends in MoveEntityWithHeading. Animation changes only set a
 * dirty flag, which is flushed through EntityAnimationUpdate at most once per update.
 */
using System;
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Path;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;
using Planet.Tools.Map;
using Planet.View.Entity;
using protocol;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity
{
	/// <summary>
	/// Базовый класс для всех существ в игре (монстры, животные, рыба)
	/// </summary>
	public abstract class Mob : LivingEntity, IMob
	{
		/// <summary>
		/// IsHeadInWater samples the block a quarter of the height above the position: for a height
		/// of 1.8 it looks 0.45 higher.
		/// </summary>
		private const int HeightDivider = 4;
		private readonly System.Random _random = new System.Random();
		/// <summary>
		/// Acceleration factor used for input in water and in the air; grounded movement uses
		/// LandMovementFactor scaled by ground slipperiness.
		/// </summary>
		private readonly float JumpMovementFactor = 0.02f;
		/// <summary>
		/// Set by SetAnimation and cleared after the event fires, so several changes in one tick
		/// raise a single event.
		/// </summary>
		private bool _dirty;
		private ILivingEntity _entityToAttack;
		private int _jumpTicks;
		private ILivingEntity _lastAttackingEntity;
		/// <summary>
		/// Ticks left before RevengeTarget is cleared; the RevengeTarget setter sets it to 100 and
		/// OnLivingUpdate counts it down.
		/// </summary>
		private int _revengeTimer;
		private float _speedModifier;

		protected Mob(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor) : base(map, toolsService, compositor)
		{
			MinTimeBetweenMoveActionMilliseconds = 1000;
			Animation = pMobAnimation.IdleAnimation;
			// Random.Next has an exclusive upper bound, so the skin is in [0, SkinCount); with the
			// default SkinCount of 1 it is always 0.
			SkinId = (byte) _random.Next(0, SkinCount);
			Health = MaxHealth;

			CactusCollision.Initialize(this);
			this.EntitySenses = mobAiTaskFactory.CreateEntitySenses().Initialize(this);
		}

		/// <summary>
		/// A fall up to this distance does no damage; Fall charges only for the part beyond it.
		/// </summary>
		protected virtual float SafeHeightToFall
		{
			get { return 3f; }
		}

		private IWaterPush WaterPush { get { return Compositor.GetComponent<WaterPush>(); } }
		protected IEntityAITasks TargetTasks { get; private set; }
		protected IEntityAITasks Tasks { get; set; }

		public virtual Vector3 AttackRadius
		{
			get { return new Vector3(0.5f, 0.25f, 0.5f); }
		}

		public event Action<IMob> EntityAnimationUpdate;

		/// <summary>
		/// Returns true when there is no target, the target is dead, or it is farther than the
		/// given squared distance; the caller passes the distance already squared.
		/// </summary>
		public bool CanInteractWithTarget(float targetDistanceSqr)
		{
			return AttackTarget == null || !AttackTarget.IsAlive || GetDistanceSqrToEntity(AttackTarget) > targetDistanceSqr;
		}

		public bool CanSeeTarget()
		{
			return EntitySenses.CanSee(AttackTarget, false);
		}

		public IEntitySenses EntitySenses { get; private set; }
		public int MaximumHomeDistance { get; private set; }
		public Vector3i? HomePosition { get; private set; }
		public override long Id { get; set; }
		public pMobAnimation Animation { get; private set; }
		protected override int BaseAttack { get { return 3; } }
		public override ILivingEntity AttackTarget { get; set; }
		public virtual CreatureType CreatureType { get { return CreatureType.Creature; } }
		public Transform Head { get; set; }
		public virtual bool IsAiEnabled { get { return false; } }
		public virtual bool IsChild { get { return false; } }
		public IJumpEntityHelper JumpHelper { get; private set; }
		public virtual float LandMovementFactor { get { return 0.1f; } }

		public ILivingEntity LastAttackingEntity
		{
			get { return _lastAttackingEntity; }
			// Null assignments are ignored, so once an attacker is recorded this property cannot
			// be cleared back to null.
			set
			{
				if (value != null)
				{
					_lastAttackingEntity = value;
				}
			}
		}

		public int MinTimeBetweenMoveActionMilliseconds { get; set; }

		public IMoveEntityHelper MoveHelper { get; protected set; }

		public virtual int Maturity { get { return 0; } }
		public IPathNavigate PathNavigate { get; private set; }
		private float JumpVelocity { get; set; }
		private float JumpVelocityModifier { get; set; }

		public override ILivingEntity RevengeTarget
		{
			get { return _entityToAttack; }
			// Each assignment restarts the 100-tick revenge window, or zeroes it when cleared.
			set
			{
				_entityToAttack = value;
				_revengeTimer = _entityToAttack != null ? 100 : 0;
			}
		}

		public virtual byte SkinCount { get { return 1; } }
		public virtual byte SkinId { get; set; }

		public override void Fall(float fallDistance)
		{
			if (!IsGravity || fallDistance <= SafeHeightToFall)
			{
				return;
			}

			// Example: with a fall of 5.2 and a safe height of 3, the damage is ceil(2.2) = 3. A
			// landing in water takes no damage.
			int damage = MathU.CeilToInt(fallDistance - SafeHeightToFall);

			if (!IsInWater)
			{
				DamageEntity(damage, pDamageType.Fall);
			}
		}
		/// <summary>
		/// Converts yaw in degrees to radians modulo 2π: 450° gives 7.854 rad, which becomes 1.571.
		/// C# % keeps the sign, so a negative yaw yields a negative result.
		/// </summary>
		public override float GetCurrentRotationY() { return (Rotation.y * 0.01745329f) % 6.283186f; }

		#region EventHandlers

		public virtual void AttackEntityAsMob(ISingleplayerEntity entity)
		{
			entity.DamageEntity((int)AttackPoints.Result, pDamageType.Mob, this);
		}

		#endregion
		#region Loot

		protected virtual List<Drop> RareDrops
		{
			get { return null; }
		}

		protected virtual List<Drop> Drops
		{
			get { return null; }
		}

		/// <summary>
		/// Вычисляет предметы, выпадающие из мобов после их гибели.
		/// </summary>
		public virtual List<pItemStack> GetLoot()
		{
			// Every regular drop is rolled on its own, and at most one rare drop is picked
			// uniformly. The picked rare drop still has to pass its own chance roll in
			// AddDropItem.
			List<pItemStack> loot = new List<pItemStack>();

			if (Drops != null)
			{
				foreach (Drop drop in Drops)
				{
					AddDropItem(drop, loot);
				}
			}

			if (CanDropRareItems && RareDrops != null)
			{
				AddDropItem(RareDrops[_random.Next(0, RareDrops.Count)], loot);
			}

			return loot;
		}
		#endregion

		public bool IsWithinHomeDistance(int x, int y, int z)
		{
			// With no home set, every position counts as inside. Otherwise DistanceSquared is
			// compared against the squared radius, and the test is strict, so a point exactly at
			// the limit is outside.
			return !HomePosition.HasValue || HomePosition.Value.DistanceSquared(new Vector3i(x, y, z)) < MaximumHomeDistance * MaximumHomeDistance;
		}

		public bool IsWithinHomeDistance(Vector3i position)
		{
			return IsWithinHomeDistance(position.X, position.Y, position.Z);
		}

		public void SetHomePositionAndDistance(Vector3i? position, int distance)
		{
			// Passing a null position removes the home, which makes IsWithinHomeDistance true
			// everywhere.
			HomePosition = position;
			MaximumHomeDistance = distance;
		}

		public bool HasHome { get { return HomePosition.HasValue; } }

		/// <summary>
		/// Если переопределить эту функцию в наследуемом классе, то можно регулировать
		/// на какие цели просчитывать попытку атаковать
		/// </summary>
		public virtual bool CanAttackEntity(ILivingEntity entity)
		{
			return entity.EntityType != EntityType.Ghast;
		}

		public void SetAnimation(pMobAnimation animation)
		{
			// The event does not fire here; it fires at the end of the next OnEntityUpdate.
			Animation = animation;
			OnDirty();
		}

		public override void DamageEntity(float damage, pDamageType type, ISingleplayerEntity source = null)
		{
			// Damage to a dead mob is ignored, so repeated hits cannot call OnDestroy twice.
			if (Health <= 0)
			{
				return;
			}
			// Damage is scaled and then truncated: 3 damage with a modifier of 1.5 gives 4.5,
			// which removes 4 health.
			Health -= (int)(damage * DamageModifier.Result);

			if (source != null)
			{
				TicksLeftBeforeAttakerReset = 100;
			}

			if (Health <= 0)
			{
				// This requires Initialize to have created MoveHelper.
				MoveHelper.Stop();
				OnDestroy(true);
			}
			else
			{
				if (source is IronGolem)
				{
					SetEntityImpulse(Vector3.up);
				}
				else if (source != null)
				{
					// If the mob damaged itself, or the source is not a living entity, the revenge
					// target is cleared instead of set.
					RevengeTarget = this == source || !(source is ILivingEntity) ? null : (ILivingEntity)source;

					// NextDouble is in [0, 1), so a KnockbackResistance of 1 or more never knocks
					// back, and higher values make knockback rarer.
					if (_random.NextDouble() > KnockbackResistance)
					{
						// Horizontal push away from the source is 0.4 long, and the vertical part
						// is forced to 0.3.
						Vector3 impulseVector = (Position - source.Position).normalized * 0.4f;
						impulseVector.Set(impulseVector.x, 0.3f, impulseVector.z);

						AddVelocity(impulseVector);
					}
				}
				else if (!IsInWater)
				{
					AddVelocity(0, 0.3f, 0);
				}

				// Listeners receive the raw truncated damage, not the amount scaled by
				// DamageModifier.
				OnReceiveDamage(Id, (int)damage, source, type);
			}
		}

		/// <summary>
		/// Together with the minimum, this gives a spawn light range of 9–15; subclasses such as
		/// Blaze narrow it.
		/// </summary>
		public override int GetMaxRequiredSpawnLight()
		{
			return 15;
		}

		public override int GetMinRequiredSpawnLight()
		{
			return 9;
		}

		/// <summary>
		/// The base initialisation runs first; then this mob gets its own task lists, helpers and
		/// navigation. Jump velocities are computed last, because Jump reads them.
		/// </summary>
		public override void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType, bool isSurvival)
		{
			base.Initialize(id, position, rotation, mapEntityType, isSurvival);
			Tasks = new EntityAITasks();
			TargetTasks = new EntityAITasks();
			MoveHelper = new MoveEntityHelper(this);
			JumpHelper = new JumpEntityHelper(this);
			PathNavigate = new PathNavigate(this, Map, SearchRange);
			JumpHeightModifierOnChangeValue();
		}

		public override void Move(Vector2 position)
		{
			// The input's y becomes strafe and x becomes forward; the values are stored and
			// applied on the next OnLivingUpdate.
			SetStrafingAndForward(position.y, position.x);
		}

		public override void Stop()
		{
			// Only the vertical intents are cleared; MoveStrafing and MoveForward keep their
			// values.
			IsJumping = false;
			IsMoveDown = false;
		}

		public virtual bool IsHeadInWater
		{
			get { return Map.GetBlockMaterial(Position3I.X, MathU.RoundToInt(Position.y + Height / HeightDivider), Position3I.Z) == Planet.Model.Map.Block.Material.BlockMaterial.Water; }
		}

		protected System.Random Random
		{
			get { return _random; }
		}

		public virtual void Jump()
		{
			// JumpVelocity is sqrt(2·|g|·h), the launch speed for height h; half of
			// GravityAcceleration is added and the sum is scaled by SpeedModifier.
			// GravityAcceleration must be negative for those square roots to be real.
			Motion = new Vector3(
				Motion.x,
				(JumpVelocity + ToolsService.SetupProtocolSettings.GravityAcceleration / 2f) * SpeedModifier.Result,
				Motion.z
			);
		}

		/// <summary>
		/// Обрабатывает движение, в зависимости от типа
		/// </summary>
		protected virtual void OnLivingUpdate()
		{
			if (!Enabled)
				return;

			if (TicksLeftBeforeAttakerReset > 0)
			{
				TicksLeftBeforeAttakerReset--;
			}

			if (_jumpTicks > 0)
			{
				_jumpTicks--;
			}

			// Components below 0.001 are snapped to zero so that friction-decayed motion comes to
			// rest.
			if (Mathf.Abs(Motion.x) < 0.001f)
			{
				Motion = new Vector3(0, Motion.y, Motion.z);
			}

			if (Mathf.Abs(Motion.y) < 0.001f)
			{
				Motion = new Vector3(Motion.x, 0, Motion.z);
			}

			if (Mathf.Abs(Motion.z) < 0.001f)
			{
				Motion = new Vector3(Motion.x, Motion.y, 0);
			}

			if (IsAiEnabled)
			{
				UpdateAiTasks();
			}

			if (IsJumping)
			{
				if (!IsInWater && !IsInLava)
				{
					// A grounded jump is allowed only after the 10-tick cooldown; a mob without
					// gravity may jump every tick.
					if ((IsGrounded && _jumpTicks == 0) || !IsGravity)
					{
						Jump();
						_jumpTicks = 10;
					}
				}
				else if (IsHeadInWater)
				{
					// In water or lava the mob rises only while its head is submerged, gaining
					// 0.04 plus JumpVelocityModifier per tick.
					Motion = new Vector3(Motion.x, Motion.y + 0.04f + JumpVelocityModifier, Motion.z);
				}
			}
			else
			{
				// Releasing jump resets the cooldown, so the next press on the ground jumps at
				// once.
				_jumpTicks = 0;
			}

			if (IsGravity)
			{
				IsMoveDown = false;
			}

			if (IsMoveDown && !IsGravity)
			{
				// Without gravity the mob descends at jump speed, scaled by SpeedModifier.
				Motion = new Vector3(Motion.x, -JumpVelocity * SpeedModifier.Result, Motion.z);
			}

			if (!IsAlive)
			{
				return;
			}

			// Revenge ends when the target dies or when 100 ticks pass after the last assignment.
			if (_entityToAttack != null)
			{
				if (!_entityToAttack.IsAlive)
				{
					RevengeTarget = null;
				}
				else if (_revengeTimer > 0)
				{
					_revengeTimer--;
				}
				else
				{
					RevengeTarget = null;
				}
			}

			MoveEntityWithHeading(MoveStrafing, MoveForward);
		}

		public override void WriteEntity(NbtCompound nbtCompound)
		{
			base.WriteEntity(nbtCompound);
			// The skin is stored under "Color"; LoadEntity reads the same tag back.
			nbtCompound.Tags.Add(new NbtByte("Color", SkinId));
		}

		public override void LoadEntity(NbtCompound entityTag)
		{
			base.LoadEntity(entityTag);
			SkinId = entityTag.Get<NbtByte>("Color").Value;
		}

		private void OnDirty()
		{
			_dirty = true;
		}

		#region Update

		protected override void OnEntityUpdate()
		{
			if (!IsAlive || !Enabled)
			{
				return;
			}

			// The base update can kill or disable the mob, so the check is repeated after it.
			base.OnEntityUpdate();

			if (!IsAlive || !Enabled)
			{
				return;
			}

			CactusCollision.UpdateTick();
			OnLivingUpdate();

			if (_dirty)
			{
				OnEntityAnimationUpdate();
				_dirty = false;
			}
		}

		protected virtual void UpdateAiTasks()
		{
			if (!IsAlive || !Enabled)
			{
				return;
			}

			// The sensing cache is cleared first so that this tick's tasks see fresh results.
			// TargetTasks run before Tasks, then navigation, the move helper, the subclass jump
			// hook and the jump helper.
			EntitySenses.ClearSensingCache();
			TargetTasks.OnUpdateTasks();
			Tasks.OnUpdateTasks();
			// The tasks may have killed the mob, so movement helpers run only while it is still
			// alive.
			if (IsAlive)
			{
				PathNavigate.OnUpdateNavigation();
				MoveHelper.OnUpdate();
				OnDoJump();

				JumpHelper.DoJump();
			}
		}

		protected virtual void OnDoJump()
		{
		}

		protected virtual void MoveEntityWithHeading(float strafe, float forward)
		{
			if (IsInWater && IsGravity)
			{
				#region Water Move
				// Being in water resets fall damage; baseY is used below to measure the vertical
				// offset after moving.
				FallDistance = 0f;
				var baseY = Position.y;

				Vector2 waterSpeeds = WaterPush.TryToPushByWater(-1, 1, Map, (Vector3i)Position, Rotation.y);
				MoveFlying(strafe + waterSpeeds.y, forward + waterSpeeds.x, JumpMovementFactor);
				this.MovingEntityComponent.MoveEntity(Motion.x, Motion.y, Motion.z);
				// Water drag keeps 80% of the motion each tick and adds a 0.02 sink.
				Motion *= 0.8f;
				Motion = new Vector3(Motion.x, Motion.y - 0.02f, Motion.z);

				// When blocked sideways and a box 0.6 higher touches neither blocks nor liquid,
				// the mob pops up at 0.3 to climb out onto the edge.
				if (IsCollidedHorizontally && IsOffsetPositionInLiquid(Motion.x, Motion.y + 0.6f - Position.y + baseY, Motion.z))
				{
					Motion = new Vector3(Motion.x, 0.3f, Motion.z);
				}
				#endregion
			}
			else
			{
				float currentGroungSlipperines = 0.91f;

				if (IsGrounded)
				{
					currentGroungSlipperines = 0.54600006f;
					// The block sampled is the one directly under the bounding box's bottom.
					var groundBlock = Map.GetBlock(MathU.FloorToInt(Position.x), MathU.FloorToInt(BoundingBox.MinY) - 1, MathU.FloorToInt(Position.z));

					if (groundBlock != null)
					{
						currentGroungSlipperines = groundBlock.Slipperiness * 0.91f;
					}
				}

				// 0.16277136 equals 0.546³, so default ground gives a factor of 1. A block with a
				// Slipperiness of 0.98 gives 0.8918³ ≈ 0.709 and a factor of about 0.23, so there
				// is less grip on slippery ground.
				float tempFactor = 0.16277136f / (currentGroungSlipperines * currentGroungSlipperines * currentGroungSlipperines);
				float movementFactor;

				if (IsGrounded)
				{
					movementFactor = LandMovementFactor;
					movementFactor *= tempFactor;
				}
				else
				{
					movementFactor = JumpMovementFactor;
				}

				Vector2 airSpeeds = WaterPush.TryToPushByWater(0, 1, Map, (Vector3i)Position, Rotation.y);
				MoveFlying(strafe + airSpeeds.y, forward + airSpeeds.x, movementFactor);

				if (IsOnLadder)
				{
					// On a ladder, horizontal speed is clamped to ±0.15, fall distance is reset,
					// and descent is capped at 0.15.
					float maxLadderSpeed = 0.15f;

					if (Motion.x < -maxLadderSpeed)
					{
						Motion = new Vector3(-maxLadderSpeed, Motion.y, Motion.z);
					}

					if (Motion.x > maxLadderSpeed)
					{
						Motion = new Vector3(maxLadderSpeed, Motion.y, Motion.z);
					}

					if (Motion.z < -maxLadderSpeed)
					{
						Motion = new Vector3(Motion.x, Motion.y, -maxLadderSpeed);
					}

					if (Motion.z > maxLadderSpeed)
					{
						Motion = new Vector3(Motion.x, Motion.y, maxLadderSpeed);
					}

					this.MovingEntityComponent.FallDistance = 0f;

					if (Motion.y < -0.15f)
					{
						Motion = new Vector3(Motion.x, -0.15f, Motion.z);
					}
				}

				this.MovingEntityComponent.MoveEntity(Motion.x, Motion.y, Motion.z);

				// Pushing into a wall while on a ladder climbs at 0.2 per tick.
				if (IsCollidedHorizontally && IsOnLadder)
				{
					Motion = new Vector3(Motion.x, 0.2f, Motion.z);
				}

				if (IsGravity)
				{
					Motion = new Vector3(Motion.x, Motion.y - 0.08f, Motion.z);
				}

				// Without gravity and without input, a multiplier of 0 stops the mob at once.
				if (MathU.Approximately(strafe, 0, 1e-06f) && MathU.Approximately(forward, 0, 1e-06f) && !IsGravity)
					currentGroungSlipperines = 0;
				// Horizontal speed decays by slipperiness. Vertical speed keeps 98% under gravity,
				// or decays by slipperiness while flying.
				Motion = new Vector3(Motion.x * currentGroungSlipperines, Motion.y * (!IsGravity ? currentGroungSlipperines : 0.98f), Motion.z * currentGroungSlipperines);
			}
		}

		private bool IsOffsetPositionInLiquid(float x, float y, float z)
		{
			AABB box = BoundingBox.GetOffsetBoundingBox(x, y, z);
			// True only when the offset box overlaps no solid block and no liquid.
			return !Map.CollidedWithBlocks(box) && !Map.IsAnyLiquid(box);
		}

		protected void MoveFlying(float strafe, float forward, float coof)
		{
			// Input with a squared length under 0.0001 is ignored. Lengths up to 1 are scaled by
			// coof directly; longer input is normalised, so strafe 1 and forward 1 give a total
			// speed of coof, not 1.414·coof.
			float speedFactor = strafe * strafe + forward * forward;

			if (speedFactor >= 0.0001f)
			{
				speedFactor = MathU.Sqrt(speedFactor);

				if (speedFactor < 1f)
				{
					speedFactor = 1f;
				}

				speedFactor = coof / speedFactor;
				strafe *= speedFactor;
				forward *= speedFactor;

				if (IsGravity)
				{
					// With gravity the input is rotated by yaw only. Without gravity the full
					// Rotation is applied, so flying mobs also move along their pitch.
					float yawRadians = 0.01745329f * Rotation.y;

					float fwdX = MathU.Sin(yawRadians);
					float fwdZ = MathU.Cos(yawRadians);

					Motion = new Vector3(Motion.x + (strafe * fwdX - forward * fwdZ), Motion.y, Motion.z + (forward * fwdX + strafe * fwdZ));
				}
				else
				{
					Vector3 motion = new Vector3(-forward, 0, strafe);
					Motion += Quaternion.Euler(Rotation) * motion;
				}
			}
		}

		#endregion
		private void OnEntityAnimationUpdate()
		{
			if (EntityAnimationUpdate != null)
			{
				EntityAnimationUpdate(this);
			}
		}

		private void SetStrafingAndForward(float strafing, float forward)
		{
			MoveStrafing = strafing;
			MoveForward = forward;
		}

		#region Dispose

		/// <summary>
		/// This clears the AI lists, helpers, attack target and event subscribers, then returns the
		/// base class's releasables.
		/// </summary>
		public override IList<IReleasable> Release()
		{
			Tasks = null;
			TargetTasks = null;
			MoveHelper = null;
			JumpHelper = null;
			PathNavigate = null;
			AttackTarget = null;

			EntityAnimationUpdate = null;

			var result = base.Release();

			return result;
		}

		private void SetEntityImpulse(Vector3 direction, float distance = 1f)
		{
			// The speed is sqrt(4·distance·|g|), the same as a jump to height 2·distance under the
			// formula used for JumpVelocity; the default impulse lifts about 2 blocks.
			distance = MathU.Sqrt(distance * 4f * -ToolsService.SetupProtocolSettings.GravityAcceleration);
			Motion = distance * direction;
		}

		#endregion

		private void AddDropItem(Drop drop, List<pItemStack> loot)
		{
			// The stack size is drawn first; a drop of size 0 is skipped without a chance roll.
			int chance = NGUITools.RandomRange(drop.MinStackSize, drop.MaxStackSize);

			// Chance acts as a percentage: with Chance 5 only the rolls 0–4 pass, which is 5 out
			// of 100.
			if (chance > 0 && _random.Next(0, 100) < drop.Chance)
			{
				loot.Add(EventServiceFactory.CreatePItemStack(drop.ItemKey.Id, drop.ItemKey.Metadata, chance, 0));
			}
		}

		protected override void JumpHeightModifierOnChangeValue()
		{
			// This is called from Initialize and whenever the jump modifier changes, so that Jump
			// and swimming stay consistent with the current heights.
			JumpVelocity = MathU.Sqrt(2f * -ToolsService.SetupProtocolSettings.GravityAcceleration * MaxJumpHeight);
			JumpVelocityModifier = MathU.Sqrt(2f * -ToolsService.SetupProtocolSettings.GravityAcceleration * JumpHeightModifier.Result);
		}
	}
}
