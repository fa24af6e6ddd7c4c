/*
 * A timed regeneration that adds 1 health every 50 / (level + 1) ticks while it counts down.
 */
using Planet.Service.Tools;
using protocol;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class RegenerationEffect : EatLastingEffect
    {
        private const int TicksBetweenApplyEffect = 50;
        public RegenerationEffect(IToolsService toolsService, IStatusEffectService statusEffectService) 
            : base(toolsService , statusEffectService)
        {
        }

        protected override pStatusEffectType EffectType => pStatusEffectType.STATUS_EFFECT_REGENERATION;

        protected override void TimeControllerOnTick()
        {
            // Level 0 heals every 50 ticks, level 1 every 25 and level 2 every 16. Elapsed time is
            // taken before base ticks the countdown.
            var ticksBetweenApplyEffect = TicksBetweenApplyEffect / (Data.Value.Level + 1);
            if ((Data.Value.DurationPerTicks - Data.Value.TicksLeft) % ticksBetweenApplyEffect == 0)
            {
                LivingEntity.Health += 1;
            }
            base.TimeControllerOnTick();
        }
    }
}
