/*
 * Timed night vision that adds no entity modifier and uses the inherited timer, chance roll,
 * saving and status reporting as they are.
 */
using Planet.Service.Tools;
using protocol;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class NightVisionStatusEffect : EatLastingEffect
    {
        public NightVisionStatusEffect(IToolsService toolsService, IStatusEffectService statusEffectService)
            : base(toolsService, statusEffectService)
        {
        }

        protected override pStatusEffectType EffectType => pStatusEffectType.STATUS_EFFECT_NIGHT_VISION;
    }
}
