/*
 * Permanent invisibility with no modifier; the base class only reports and saves its presence.
 */
using protocol;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class InfinityInvisibilityStatusEffect : InfinityStatusEffect
    {
        protected override pStatusEffectType EffectType => pStatusEffectType.STATUS_EFFECT_INVISIBILITY;
    }
}
