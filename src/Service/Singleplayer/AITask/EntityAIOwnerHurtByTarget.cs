/*
 * Lets a tamed mob attack whatever entity the owner's RevengeTarget currently holds, if
 * IsSuitableTarget and the mob's own ShouldAttackEntity accept it. StartExecuting then sets
 * Mob.AttackTarget. Initialize casts the mob to ITameableEntity, so only tameable mobs can use
 * this task.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
    internal class EntityAIOwnerHurtByTarget : EntityAITarget, IEntityAIOwnerHurtByTarget
    {
        private ITameableEntity _tameableEntity;
        private ILivingEntity _target;
        public EntityAIOwnerHurtByTarget()
        {
        }

        public override bool ShouldExecute()
        {
            if (!_tameableEntity.Tame.IsTamed)
            {
                return false;
            }

            _target = _tameableEntity.Tame.Owner.RevengeTarget;

            return _target != null && IsSuitableTarget(_target, false) && _tameableEntity.ShouldAttackEntity(_target);
        }

        public override void StartExecuting()
        {
            Mob.AttackTarget = _target;
            base.StartExecuting();
        }

        public override IEntityAIBase Initialize(IMob mob, float targetDistance, bool shouldCheckSight)
        {
            base.Initialize(mob, targetDistance, shouldCheckSight);
            _tameableEntity = (ITameableEntity)mob;
            MutexBits = 1;
            return this;
        }
    }
}
