/*
 * Timed invisibility with no modifier of its own; it uses the inherited countdown, NBT saving and
 * status reporting unchanged.
 */
using protocol;
using Planet.Service.Tools;
using UnityEngine;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class InvisibilityStatusEffect : EatLastingEffect
    {
        public InvisibilityStatusEffect(IToolsService toolsService, IStatusEffectService statusEffectService)
            : base(toolsService, statusEffectService)
        {
        }

        protected override pStatusEffectType EffectType => pStatusEffectType.STATUS_EFFECT_INVISIBILITY;
    }
}
