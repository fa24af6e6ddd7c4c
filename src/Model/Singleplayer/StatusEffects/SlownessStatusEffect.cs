/*
 * A timed slowness that multiplies speed by 1 - 0.2 per level step and divides it back out when
 * the effect ends.
 */
using Planet.Service.Tools;
using protocol;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class SlownessStatusEffect : EatLastingEffect
    {
        public SlownessStatusEffect(IToolsService toolsService, IStatusEffectService statusEffectService)
            : base(toolsService, statusEffectService)
        {
        }

        protected override pStatusEffectType EffectType => pStatusEffectType.STATUS_EFFECT_SLOWNESS;

        /// <summary>
        /// Level 0 gives 0.8 and level 1 gives 0.6.
        /// </summary>
        public float Koef => 1-(Data.HasValue ? 0.2f * (Data.Value.Level + 1) : 0);

        public float PreviousKoef => 1-(Data.HasValue ? 0.2f * (PreviousLevel + 1) : 0);
        protected override void ApplyEffect()
        {
          
            // On a level change, the old factor is divided out before the new one is multiplied
            // in. The same level changes nothing.
            if (PreviousLevel != -1 &&  PreviousLevel != Data.Value.Level)
            {
                LivingEntity.SpeedModifier.Divide(PreviousKoef);
                LivingEntity.SpeedModifier.Multiple(Koef);
            }
            else if(PreviousLevel == -1)
            {
                LivingEntity.SpeedModifier.Multiple(Koef);
            }
            PreviousLevel = Data.Value.Level;
        }

        protected override void FinishEffect()
        {
            // Divided out before base clears Data, because Koef becomes 1 once Data is null.
            LivingEntity.SpeedModifier.Divide(Koef);
            base.FinishEffect();
        }
    }
}
