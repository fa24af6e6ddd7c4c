/*
 * A timed poison that deals 1 poison damage every 25 / (level + 1) ticks, for example every 25
 * ticks at level 0 and every 12 at level 1.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Tools;
using protocol;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class PoisonEffect : EatLastingEffect
    {
        private const int TicksBetweenApplyEffect = 25;
        public PoisonEffect(IToolsService toolsService, IStatusEffectService statusEffectService)
            : base(toolsService, statusEffectService)
        {
        }

        protected override pStatusEffectType EffectType => pStatusEffectType.STATUS_EFFECT_POISON;

        protected override void TimeControllerOnTick()
        {
            var ticksBetweenApplyEffect = TicksBetweenApplyEffect / (Data.Value.Level + 1);
            // Elapsed ticks are read before base counts down. The hit is skipped once health is 1
            // or less.
            if ((Data.Value.DurationPerTicks - Data.Value.TicksLeft) % ticksBetweenApplyEffect == 0 && LivingEntity.Health > 1)
            {
                ((ISingleplayerEntity) LivingEntity).DamageEntity(1, pDamageType.DAMAGE_TYPE_POISON);
            }
            base.TimeControllerOnTick();
        }
    }
}
