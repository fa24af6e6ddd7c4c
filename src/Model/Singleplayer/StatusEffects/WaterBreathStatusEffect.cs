/*
 * Grants a living entity immunity to drowning through its breath component when applied and
 * removes it when the effect finishes, whatever the effect level; the base finish logic runs after
 * the immunity is cleared.
 */
using Planet.Service.Tools;
using protocol;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class WaterBreathStatusEffect : EatLastingEffect {

        public WaterBreathStatusEffect(IToolsService toolsService, IStatusEffectService statusEffectService) : base(toolsService, statusEffectService) {}
        protected override pStatusEffectType EffectType
        {
            get { return pStatusEffectType.WaterBreath; }
        }

        protected override void ApplyEffect()
        {
            LivingEntity.Breath.SetDrownImmunity( true );
        }

        protected override void FinishEffect()
        {
            LivingEntity.Breath.SetDrownImmunity(false);
            
            base.FinishEffect();
        }
    }
}
