/*
 * Permanent swiftness that multiplies the entity's speed modifier by 1.2 when enabled and divides
 * it by 1.2 when disabled.
 */
using protocol;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class InfinitySwiftnessStatusEffect : InfinityStatusEffect
    {
        protected override pStatusEffectType EffectType => pStatusEffectType.STATUS_EFFECT_SWIFTNESS;
        protected override void OnDisable()
        {
            LivingEntity.SpeedModifier.Divide(1.2f);
        }

        protected override void OnEnable()
        {
            LivingEntity.SpeedModifier.Multiple(1.2f);
        }
    }
}
