/*
 * Ranged potion attack for a witch, built on EntityAIRangeAttack. It plays an animation on start,
 * waits a fixed aiming time, then throws a splash potion chosen from the target's active effects.
 */
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Model.Singleplayer.StatusEffects;
using protocol;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class WitchAIPotionsAttack : EntityAIRangeAttack, IWitchAIPotionsAttack
    {
        private IWitch _witch;

        public WitchAIPotionsAttack()
        {
            StartAimingTick = 25;
        }

        public override void StartExecuting()
        {
            _witch.SetAnimation(pMobAnimation._1);
            base.StartExecuting();
        }

        /// <summary>
        /// Passes minRangedAttackTime as both minimum and maximum, so GetAttackTime returns that
        /// value; for example, 60 gives max - min + min = 60.
        /// </summary>
        public IEntityAIBase Initialize(IWitch mob, int minRangedAttackTime, float attackDistance)
        {
            _witch = mob;
            return base.Initialize(mob, minRangedAttackTime, minRangedAttackTime, attackDistance);
        }

        protected override void Attack()
        {
            if (AttackTarget != null)
            {
                int id = 8204;
                // Slowness is checked before poison. A target without slowness gets 8202, and one
                // with slowness but no poison gets 8196. Otherwise 24 of 100 rolls (76 to 99) give
                // 8200, and the rest keep 8204.
                if (!AttackTarget.StatusEffectsFactory.GetProcessor<SlownessStatusEffect>(pStatusEffectType.SLOWNESS.ToString()).IsActive)
                    id = 8202;
                else if (!AttackTarget.StatusEffectsFactory.GetProcessor<PoisonEffect>(pStatusEffectType.POISON.ToString()).IsActive)
                    id = 8196;
                else if (Random.Range(0, 100) > 75)
                    id = 8200;
                _witch.AttackEntityWithSplashPotion(AttackTarget, id);
            }
        }

        protected override int GetAimingTime()
        {
            return StartAimingTick;
        }

        protected override int GetAttackTime()
        {
            return MathU.FloorToInt(MaxRangedAttackTime - MinRangedAttackTime + MinRangedAttackTime);
        }
    }
}
