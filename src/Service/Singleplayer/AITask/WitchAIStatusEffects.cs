/*
 * Lets a witch drink a potion when it is burning, underwater without water breathing, hurt, or
 * chasing a target while lacking swiftness. _ticks serves as both cooldown and drinking timer.
 * ShouldExecute counts down the 65-tick cooldown, and StartExecuting picks the potion and starts a
 * 50-tick drink. UpdateTask applies the potion when that count reaches zero, and ResetTask
 * restores the cooldown and clears PotionDrop.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Model.Singleplayer.StatusEffects;
using protocol;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class WitchAIStatusEffects : EntityAIBase, IWitchAIStatusEffects
    {
        protected const int TicksBetweenUsing = 65;
        protected const int TicksByUsing = 50;
        private readonly IStatusEffectService _statusEffectService;
        private float _dist;
        private int _ticks;
        private IWitch _witch;

        public WitchAIStatusEffects(IStatusEffectService statusEffectService)
        {
            _statusEffectService = statusEffectService;
            MutexBits = 3;
        }

        public override bool ContinueExecuting()
        {
            return _ticks >= 0;
        }

        public override void ResetTask()
        {
            _witch.SetAnimation(pMobAnimation._1);
            _ticks = TicksBetweenUsing;
            _witch.PotionDrop = -1;
        }

        public override bool ShouldExecute()
        {
            // _ticks starts at 0, so the first call already checks the triggers; once negative it
            // keeps falling and every call re-checks.
            if (--_ticks >= 0)
                return false;

            // The first three triggers pass only on random rolls (15, 15 and 5 in 100); the chase
            // trigger has no roll.
            if (_witch.IsBurning && Random.Range(0, 100) < 15)
                return true;
            if (_witch.Breath.IsUnderwater)
                if (!_witch.StatusEffectsFactory.GetProcessor<WaterBreathStatusEffect>(pStatusEffectType.WATERBREATH.ToString()).IsActive &&
                    Random.Range(0, 100) < 15)
                    return true;

            if (_witch.MaxHealth > _witch.Health && Random.Range(0, 100) < 5)
                return true;
            
            if (_witch.AttackTarget != null)
                if (!_witch.StatusEffectsFactory.GetProcessor<SwiftnessStatusEffect>(pStatusEffectType.SWIFTNRSS.ToString()).IsActive)
                    if ((_witch.Position - _witch.AttackTarget.Position).magnitude > _dist)
                        return true;

            return false;
        }

        public override void StartExecuting()
        {
            // Re-checks the triggers in the same order without rolls, so the potion follows the
            // highest-priority state, not the trigger that fired. When none matches, PotionDrop
            // keeps its value, which is -1 after any ResetTask, and nothing is drunk.
            if (_witch.IsBurning)
                _witch.PotionDrop = 8195;
            else if (_witch.Breath.IsUnderwater &&
                     !_witch.StatusEffectsFactory.GetProcessor<WaterBreathStatusEffect>(pStatusEffectType.WATERBREATH.ToString()).IsActive)
                _witch.PotionDrop = 8205;
            else if (_witch.MaxHealth > _witch.Health)
                _witch.PotionDrop = 8197;
            else if (_witch.AttackTarget != null)
                if (!_witch.StatusEffectsFactory.GetProcessor<SwiftnessStatusEffect>(pStatusEffectType.SWIFTNRSS.ToString()).IsActive)
                    _witch.PotionDrop = 8194;
            _ticks = TicksByUsing;
            _witch.SetAnimation(pMobAnimation._5);
        }

        public override void UpdateTask()
        {
            // With _ticks at 50 the potion is applied on the 50th update; ContinueExecuting still
            // holds at 0 and ends one update later at -1.
            if (--_ticks == 0 && _witch.PotionDrop != -1)
            {
                pStatusEffectType effecttype = _statusEffectService.GetEffectType(373, _witch.PotionDrop, false);
                IEatStatusEffect statusEffect = _witch.StatusEffectsFactory.GetProcessor<IEatStatusEffect>(effecttype.ToString());
                // The effect processor is bound to the witch on first use, before Eat receives 373
                // and the chosen value.
                if (!statusEffect.IsInit)
                    statusEffect.Initialize(_witch);
                statusEffect.Eat(373, _witch.PotionDrop);
            }
        }

        public IEntityAIBase Initialize(IWitch mob, float dist = 10)
        {
            _witch = mob;
            _dist = dist;
            return base.Initialize(mob);
        }

        public override IEntityAIBase Initialize(IMob mob)
        {
            IEntityAIBase res = base.Initialize(mob);
            // Throws InvalidCastException for a mob that is not an IWitch. This path leaves _dist
            // at its default 0, so any distance counts as far enough for the swiftness trigger.
            _witch = (IWitch) mob;
            return res;
        }
    }
}
