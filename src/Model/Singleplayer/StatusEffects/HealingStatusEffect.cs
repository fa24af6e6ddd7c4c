/*
 * Restores health instantly from an eaten or splashed potion, 4 points per level step.
 */
using Planet.Model.Singleplayer.Entity.Player;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class HealingStatusEffect : InstantStatusEffect
    {
        protected readonly IStatusEffectService StatusEffectService;
        private const int HpPerLevel = 4;

        public HealingStatusEffect(IStatusEffectService statusEffectService)
        {
            StatusEffectService = statusEffectService;
        }

        protected override pStatusEffectType EffectType => pStatusEffectType.STATUS_EFFECT_HEALING;

        public override void Eat(int id, int metadata)
        {
            var statusEffectData = StatusEffectService.GetEffectData(EffectType, id, metadata);
            // Level 0 heals 4 and level 1 heals 8.
            LivingEntity.Health += HpPerLevel * (statusEffectData.Level + 1);
        }

        public override void ApplySplash(int metadata, float distance)
        {
            var statusEffectData = StatusEffectService.GetEffectData(EffectType, 438, metadata);
            // Splash healing is scaled by Clamp01((4 - distance) / 4) and truncated. For example,
            // level 1 at distance 2 heals 4, and distance 4 or more heals 0.
            LivingEntity.Health += (int)(HpPerLevel * (statusEffectData.Level + 1) * Mathf.Clamp01((4 - distance) / 4));
        }
    }
}
