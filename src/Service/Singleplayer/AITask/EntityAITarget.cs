/*
 * Shared base for targeting tasks. Initialize stores the range, its square and whether sight is
 * required. ContinueExecuting ends the task when CanInteractWithTarget succeeds for the squared
 * range, or when sight is required and the target stays unseen too long. ResetTask clears the
 * mob's AttackTarget. IsSuitableTarget filters candidates step by step.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
	public abstract class EntityAITarget : EntityAIBase, IEntityAITarget
	{
		protected float TargetDistance;
		protected bool ShouldCheckSight;
		/// <summary>
		/// Checks in a row without sight of the target; StartExecuting resets it so each run starts
		/// fresh.
		/// </summary>
		private int _checkSightCounter;
		protected float TargetDistanceSqr;

		protected EntityAITarget()
		{
		}

		public virtual IEntityAIBase Initialize(IMob mob, float targetDistance, bool shouldCheckSight)
		{
			this._checkSightCounter = 0;
			this.TargetDistance = targetDistance;
			this.TargetDistanceSqr = this.TargetDistance * this.TargetDistance;
			this.ShouldCheckSight = shouldCheckSight;
			return base.Initialize(mob);
		}

		public override bool ContinueExecuting()
		{
			if (this.Mob.CanInteractWithTarget(this.TargetDistanceSqr))
			{
				return false;
			}

			if (this.ShouldCheckSight)
			{
				if (this.Mob.CanSeeTarget())
				{
					this._checkSightCounter = 0;
				}
				else if (++this._checkSightCounter > 60)
				{
					return false;
				}
			}

			return true;
		}

		public override void StartExecuting()
		{
			this._checkSightCounter = 0;
		}

		public override void ResetTask()
		{
			base.ResetTask();
			// Any AttackTarget a subclass set, as EntityAIOwnerHurtTarget does, is dropped
			// whenever the task stops.
			this.Mob.AttackTarget = null;
		}

		protected bool IsSuitableTarget(ILivingEntity entity, bool includeInvisibles)
		{
			if (entity == null || entity == this.Mob || !entity.IsAlive)
			{
				return false;
			}

			if (!this.Mob.CanAttackEntity(entity))
			{
				return false;
			}

			if (!this.Mob.IsWithinHomeDistance(entity.Position3I.X, entity.Position3I.Y, entity.Position3I.Z))
			{
				return false;
			}

			// The sight test is applied only when the task was initialized with shouldCheckSight.
			if (this.ShouldCheckSight && !this.Mob.EntitySenses.CanSee(entity, false))
			{
				return false;
			}

			return true;
		}
	}
}
