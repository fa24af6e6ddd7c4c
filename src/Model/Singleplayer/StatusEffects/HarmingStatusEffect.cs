/*
 * Deals instant magic damage when a potion is eaten or splashed, scaled by the potion level and,
 * for splashes, by distance.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class HarmingStatusEffect : InstantStatusEffect
    {
        protected readonly IStatusEffectService StatusEffectService;
        private const int HpPerLevel = 6;

        public HarmingStatusEffect(IStatusEffectService statusEffectService)
        {
            StatusEffectService = statusEffectService;
        }
        
        protected override pStatusEffectType EffectType => pStatusEffectType.STATUS_EFFECT_HARMING;

        public override void Eat(int id, int metadata)
        {
            // Damage is 6 per level step: level 0 deals 6 and level 1 deals 12.
            var statusEffectData = StatusEffectService.GetEffectData(EffectType, id, metadata);
            ((ISingleplayerEntity)LivingEntity).DamageEntity(HpPerLevel * (statusEffectData.Level + 1), pDamageType.DAMAGE_TYPE_MAGIC);
        }

        public override void ApplySplash(int metadata, float distance)
        {
            // Splash damage falls off linearly to 0 at distance 4 and is truncated. For example,
            // level 0 at distance 1 deals (int)(6 * 0.75) = 4.
            var statusEffectData = StatusEffectService.GetEffectData(EffectType, 438, metadata);
            ((ISingleplayerEntity)LivingEntity).DamageEntity((int)(HpPerLevel * (statusEffectData.Level + 1) * Mathf.Clamp01((4 - distance) / 4)), pDamageType.DAMAGE_TYPE_MAGIC);
        }
    }
}
