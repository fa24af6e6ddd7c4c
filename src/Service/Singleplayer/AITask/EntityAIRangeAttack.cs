/*
 * Base for ranged attackers; subclasses supply Attack and may change the timing. Each UpdateTask
 * measures the squared distance to the target's feet and counts how many ticks in a row the target
 * has been seen. Out of range, the mob speeds up and paths toward the target. In range, after 20
 * visible ticks following a chase, it stops, faces the target and counts down to a shot, showing
 * an aiming animation near the end. Initialize must run first.
 */
using Planet.Model.Singleplayer.Entity;
using protocol;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
	public abstract class EntityAIRangeAttack : EntityAIBase
	{
		/// <summary>
		/// Ticks in a row with the target in sight; it drops to 0 on any tick without sight.
		/// </summary>
		private int _clearPathTicks;
		/// <summary>
		/// Whether the +1 speed bonus is active; it keeps Plus and Minus calls balanced.
		/// </summary>
		private bool _isModify;

		protected float AttackDistance;
		protected ILivingEntity AttackTarget;
		private float _sqrAttackDistance;
		protected int MaxRangedAttackTime;
		protected int MinRangedAttackTime;
		/// <summary>
		/// Countdown to the next shot; -1 means idle, and it falls by one on each in-range tick.
		/// </summary>
		protected int RangedAttackTime;
		/// <summary>
		/// Base aiming window; GetAttackTime scales it by distance into _startAimingTick.
		/// </summary>
		protected int StartAimingTick = (int) (TickRate.PerSecond * 1.75);
		private int _startAimingTick;

		protected EntityAIRangeAttack()
		{
		}

		public override bool ContinueExecuting()
		{
			// Keeps the task alive while a path is still active, even after the target is gone or
			// dead.
			return this.ShouldExecute() || !this.Mob.PathNavigate.NoPath();
		}

		public virtual IEntityAIBase Initialize(IMob mob, int minRangedAttackTime, float attackDistance)
		{
			// Using min as max makes the attack interval fixed at minRangedAttackTime at any
			// distance.
			return this.Initialize(mob, minRangedAttackTime, minRangedAttackTime, attackDistance);
		}

		public virtual IEntityAIBase Initialize(IMob mob, int minRangedAttackTime, int maxRangedAttackTime, float attackDistance)
		{
			this.RangedAttackTime = -1;
			this._clearPathTicks = 0;
			this.MinRangedAttackTime = minRangedAttackTime;
			this.MaxRangedAttackTime = maxRangedAttackTime;
			this.AttackDistance = attackDistance;
			// Stored squared so the range checks in UpdateTask avoid a square root.
			this._sqrAttackDistance = attackDistance * attackDistance;
			// Mask 3 holds bits 1 and 2, so this conflicts with any task using either bit.
			this.MutexBits = 3;
			return base.Initialize(mob);
		}

		public override void ResetTask()
		{
			base.ResetTask();
			if (this._isModify)
			{
				this.Mob.SpeedModifier.Minus(1f);
			}

			this.Mob.SetAnimation(pMobAnimation.MobEatEnd);
			this._isModify = false;
			this.AttackTarget = null;
			this._clearPathTicks = 0;
			this.RangedAttackTime = -1;
		}

		public override bool ShouldExecute()
		{
			this.AttackTarget = this.Mob.AttackTarget;
			return this.AttackTarget != null && this.AttackTarget.IsAlive;
		}

		public override void UpdateTask()
		{
			if (this.AttackTarget == null)
			{
				return;
			}

			float distanceSqr = this.Mob.GetDistanceSqr(this.AttackTarget.Position.x, this.AttackTarget.BoundingBox.MinY,
				this.AttackTarget.Position.z);
			bool seeTargetNow = this.Mob.EntitySenses.CanSee(this.AttackTarget, true);
			if (seeTargetNow)
			{
				this._clearPathTicks++;
			}
			else
			{
				this._clearPathTicks = 0;
			}

			if (distanceSqr <= this._sqrAttackDistance)
			{
				// A fresh attack time is drawn only here, once a chase has ended and sight has
				// held for 20 ticks.
				if (this._clearPathTicks >= 20 && this._isModify)
				{
					this._isModify = false;
					this.Mob.SpeedModifier.Minus(1f);
					this.Mob.PathNavigate.ClearPathEntity();
					this.RangedAttackTime = this.GetAttackTime();
				}

				Vector3 lookAt = this.AttackTarget.Position - this.Mob.Position;

				Quaternion rotation = Quaternion.LookRotation(lookAt.normalized);
				this.Mob.MoveHelper.SetRotation(rotation.eulerAngles.y);
				// The aiming animation starts once the remaining ticks fall into the window scaled
				// by GetAttackTime.
				if (seeTargetNow && this.Mob.Animation != pMobAnimation.MobEatBegin && this.RangedAttackTime > 0 &&
				    this.RangedAttackTime <= this.GetAimingTime())
				{
					this.Mob.SetAnimation(pMobAnimation.MobEatBegin);
				}

				// The timer is decremented first, so the shot happens on the tick it reaches
				// exactly zero.
				if (--this.RangedAttackTime == 0)
				{
					// If sight is lost at the moment of firing, the shot is skipped and the timer
					// keeps falling until the reset below.
					if (distanceSqr > this._sqrAttackDistance || !seeTargetNow)
					{
						return;
					}

					this.Mob.SetAnimation(pMobAnimation.MobEatEnd);
					this.Attack();
				}
				else if (this.RangedAttackTime <= -TickRate.PerSecond * 5 / 4)
				{
					this.RangedAttackTime = this.GetAttackTime();
				}
			}
			else
			{
				if (!this._isModify)
				{
					this._isModify = true;
					this.Mob.SpeedModifier.Plus(1f);
				}

				// MobEatEnd closes any aiming animation once a chase path is accepted.
				if (this.Mob.PathNavigate.TryMoveToEntityLiving(this.AttackTarget, this.Mob.Speed) &&
				    this.Mob.Animation != pMobAnimation.MobEatEnd)
				{
					this.Mob.SetAnimation(pMobAnimation.MobEatEnd);
				}
			}
		}

		protected virtual int GetAttackTime()
		{
			float distanceSqr = this.Mob.GetDistanceSqr(this.AttackTarget.Position.x, this.AttackTarget.BoundingBox.MinY,
				this.AttackTarget.Position.z);
			// The modifier is the distance divided by AttackDistance, so it runs from 0 to 1
			// inside range. Example: min 20, max 60, range 15, target at 7.5 gives 0.5 × 40 + 20 =
			// 40 ticks, with an aiming window of half StartAimingTick.
			float modifier = UnityEngine.MathU.Sqrt(distanceSqr) / this.AttackDistance;
			this._startAimingTick = (int) (this.StartAimingTick * modifier);
			return UnityEngine.MathU.FloorToInt(modifier * (this.MaxRangedAttackTime - this.MinRangedAttackTime) +
			                               this.MinRangedAttackTime);
		}

		protected virtual int GetAimingTime()
		{
			return this._startAimingTick;
		}

		protected abstract void Attack();
	}
}
