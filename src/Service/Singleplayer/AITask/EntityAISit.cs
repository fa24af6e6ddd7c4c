/*
 * Keeps a tamed mob sitting. The task qualifies when the mob is tamed, out of water and lava, and
 * either more than 12 units from its owner (144 squared) or told to sit through SetSit. Starting
 * plays the sit animation; resetting clears IsStaying and plays MobEatEnd. Initialize casts the
 * mob to ITameableEntity.
 */
using Planet.Model.Singleplayer.Entity;
using protocol;

namespace Planet.Service.Singleplayer.AITask
{
	public class EntityAISit : EntityAIBase, IEntityAISit
	{
		private ITameableEntity _tameableEntity;
		private bool _isSit;

		public EntityAISit()
		{
			// Mask 5 holds bits 1 and 4, so sitting excludes tasks that use either bit.
			this.MutexBits = 5;
		}

		public override IEntityAIBase Initialize(IMob mob)
		{
			this._tameableEntity = (ITameableEntity) mob;
			return base.Initialize(mob);
		}

		public override void StartExecuting()
		{
			base.StartExecuting();
			this._tameableEntity.SetAnimation(pMobAnimation.MobSitBegin);
		}

		public override bool ShouldExecute()
		{
			if (!this._tameableEntity.Tame.IsTamed || this._tameableEntity.IsInWater || this._tameableEntity.IsInLava)
			{
				return false;
			}

			return this._tameableEntity.Tame.Owner.GetDistanceSqrToEntity(this._tameableEntity) > 144f ||
			       this._isSit;
		}

		public override void ResetTask()
		{
			base.ResetTask();
			this._tameableEntity.IsStaying = false;
			this._tameableEntity.SetAnimation(pMobAnimation.MobEatEnd);
		}

		public void SetSit(bool isSit)
		{
			// Read on the next ShouldExecute; clearing it lets the task stop unless the owner is
			// still far away.
			this._isSit = isSit;
		}
	}
}
