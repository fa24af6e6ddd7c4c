/*
 * Makes a tamed mob go after whatever its owner's RevengeTarget is. ShouldExecute takes that
 * entity and passes it through the base IsSuitableTarget check and the mob's own
 * ShouldAttackEntity. StartExecuting then makes it the mob's AttackTarget. Initialize must run
 * first because it casts the mob to ITameableEntity.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
	public class EntityAIOwnerHurtTarget : EntityAITarget, IEntityAIOwnerHurtTarget
	{
		private ITameableEntity _tameableEntity;
		private ILivingEntity _target;

		public EntityAIOwnerHurtTarget()
		{
		}

		public override bool ShouldExecute()
		{
			if (!this._tameableEntity.Tame.IsTamed)
			{
				return false;
			}
			// The candidate is kept in a field so StartExecuting can assign it without reading the
			// owner again.
			this._target = this._tameableEntity.Tame.Owner.RevengeTarget;
			if (this._target == null || !base.IsSuitableTarget(this._target, false) || !this._tameableEntity.ShouldAttackEntity(this._target))
			{
				return false;
			}
			return true;
		}

		public override void StartExecuting()
		{
			this.Mob.AttackTarget = this._target;
			base.StartExecuting();
		}

		public override IEntityAIBase Initialize(IMob mob, float targetDistance, bool shouldCheckSight)
		{
			base.Initialize(mob, targetDistance, shouldCheckSight);
			this._tameableEntity = (ITameableEntity)mob;
			// Mask 1 conflicts with every task whose mask also has bit 1, such as
			// EntityAIRandomFace.
			this.MutexBits = 1;
			return this;
		}
	}
}
