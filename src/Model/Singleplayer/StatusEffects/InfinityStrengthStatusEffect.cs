/*
 * Permanent strength that adds 3 attack points when enabled and subtracts the same 3 when
 * disabled.
 */
using protocol;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class InfinityStrengthStatusEffect : InfinityStatusEffect
    {
        protected override pStatusEffectType EffectType => pStatusEffectType.STATUS_EFFECT_STRENGTH;
        protected override void OnEnable()
        {
            LivingEntity.AttackPoints.Plus(3);
        }

        protected override void OnDisable()
        {
            LivingEntity.AttackPoints.Minus(3);
        }
    }
}
