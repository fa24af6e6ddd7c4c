/*
 * Ranged attack for a ghast that has an attack target. While the target is within 64 units (4096
 * squared) and passes a full line-of-sight check, a counter rises; at 20 the ghast fires and the
 * counter drops to -40. After the first shot, 60 visible updates separate shots, and while out of
 * sight the counter only decays if positive.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;

namespace Planet.Service.Singleplayer.AITask
{
    public class GhastAIFireballAttack : EntityAIBase, IGhastAIFireballAttack
    {
        private int _attackTimer;
        private IGhast _ghast;

        public GhastAIFireballAttack()
        {
        }

        public override IEntityAIBase Initialize(IMob mob)
        {
            // The cast assumes the mob implements IGhast.
            _ghast = (IGhast) mob;
            return base.Initialize(mob);
        }

        public override bool ShouldExecute()
        {
            return Mob.AttackTarget != null;
        }

        public override void StartExecuting()
        {
            // Starting at 0 means the first shot comes after 20 visible updates.
            _attackTimer = 0;
        }

        public override void UpdateTask()
        {
            ILivingEntity target = Mob.AttackTarget;
            const int sqrDistance = 4096;

            if (target.GetDistanceSqrToEntity(Mob) < sqrDistance && Mob.EntitySenses.CanSee(target, true))
            {
                _attackTimer++;

                if (_attackTimer == 20)
                {
                    _ghast.AttackEntityWithRangedAttack(target);

                    _attackTimer = -40;
                }
            }
            else if (_attackTimer > 0)
            {
                // The decay stops at 0, so a negative cooldown does not recover while the target
                // is out of sight.
                _attackTimer--;
            }
        }
    }
}
