/*
 * A timed jump boost that adds 0.75 per level step to the jump height modifier and removes it when
 * the effect ends.
 */
using Planet.Service.Tools;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class LeapingStatusEffect : EatLastingEffect
    {
        public LeapingStatusEffect(IToolsService toolsService, IStatusEffectService statusEffectService)
            : base(toolsService, statusEffectService)
        {
        }

        protected override pStatusEffectType EffectType => pStatusEffectType.STATUS_EFFECT_LEAPING;

        /// <summary>
        /// Level 0 gives 0.75 and level 1 gives 1.5.
        /// </summary>
        public float Koef => Data.HasValue ? 0.75f * (Data.Value.Level + 1) : 0;

        public float PreviousKoef => Data.HasValue ? 0.75f * (PreviousLevel + 1) : 0;

        protected override void ApplyEffect()
        {
            // On a level change, the old bonus is swapped for the new one. Re-applying the same
            // level adds nothing.
            if (PreviousLevel != -1 && PreviousLevel != Data.Value.Level)
            {
                LivingEntity.JumpHeightModifier.Minus(PreviousKoef);
                LivingEntity.JumpHeightModifier.Plus(Koef);
            }
            else if (PreviousLevel == -1)
            {
                LivingEntity.JumpHeightModifier.Plus(Koef);
            }

            PreviousLevel = Data.Value.Level;
        }

        protected override void FinishEffect()
        {
            // Removed before base clears Data, because Koef reads 0 once Data is null.
            LivingEntity.JumpHeightModifier.Minus(Koef);
            base.FinishEffect();
        }
    }
}
