/*
 * Lowers an entity's DamageModifier by 0.2 per level step, clamped to 1, for the effect's
 * duration. When the level changes, the previous reduction is given back before the new one is
 * taken. Finishing adds back the reduction for the current level.
 */
using UnityEngine;
using Planet.Model.Map;
using Planet.Service.Tools;
using Planet.Model.Singleplayer.Entity;
using Planet.Tools.Extensions;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class DamageResistStatusEffect : EatLastingEffect
    {
        public DamageResistStatusEffect(IToolsService toolsService, IStatusEffectService statusEffectService)
            : base(toolsService, statusEffectService)
        {
        }

        protected override protocol.pStatusEffectType EffectType
        {
            get
            {
                return protocol.pStatusEffectType.DAMAGE_RESIST;
            }
        }
        public float Koef
        {
            // Level 0 gives 0.2, level 2 gives 0.6, and level 4 and above give 1.
            get { return MathU.Clamp01(0.2f * (Data.Value.Level + 1)); }
        }

        public float PreviousKoef
        {
            get { return MathU.Clamp01(0.2f * (PreviousLevel + 1)); }
        }

        protected override void ApplyEffect()
        {
            // A level change swaps the old reduction for the new one, so reductions never stack.
            if (PreviousLevel != -1 && PreviousLevel != Data.Value.Level)
            {
                LivingEntity.DamageModifier.Plus(PreviousKoef);
                LivingEntity.DamageModifier.Minus(Koef);
            }
            else if (PreviousLevel == -1)
            {
                LivingEntity.DamageModifier.Minus(Koef);
            }
            // Recorded so that a repeat at the same level changes nothing.
            PreviousLevel = Data.Value.Level;
        }

        protected override void FinishEffect()
        {
            // Gives back the reduction for the current level.
            LivingEntity.DamageModifier.Plus(Koef);
            base.FinishEffect();
        }
    }
}
