/*
 * A timed effect that clears IsBurning whenever it is applied: on start, on Initialize with loaded
 * data, and when an equal or higher level is re-applied.
 */
using Planet.Service.Tools;
using protocol;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class FireResistStatusEffect : EatLastingEffect
    {
        public FireResistStatusEffect(IToolsService toolsService, IStatusEffectService statusEffectService)
            : base(toolsService, statusEffectService)
        {
        }

        protected override pStatusEffectType EffectType => pStatusEffectType.STATUS_EFFECT_FIRE_RESISTANCE;

        protected override void ApplyEffect()
        {
            LivingEntity.IsBurning = false;
        }
    }
}
