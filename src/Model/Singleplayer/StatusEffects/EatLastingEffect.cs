/*
 * Runs timed status effects started by eating or by a splash. Each request is rolled against its
 * chance, then either starts a new countdown or extends and upgrades the running one. A started
 * effect subscribes to the time controller's Tick, counts down its EffectData on each tick, and
 * calls FinishEffect when the count reaches zero. Subclasses hook ApplyEffect and FinishEffect to
 * add and remove their modifiers. Initialize must bind the entity before Eat, ApplySplash or
 * SetActive(true), because all of them call into LivingEntity.
 */
using System.Collections.Generic;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Tools;
using protocol;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public abstract class EatLastingEffect : LastingStatusEffect, IEatStatusEffect, ISplashStatusEffect
    {
        protected readonly IStatusEffectService StatusEffectService;
        /// <summary>
        /// -1 means no level has been applied yet. Subclasses compare it with the new level to undo
        /// the old modifier.
        /// </summary>
        protected int PreviousLevel = -1;
        /// <summary>
        /// Set once an effect has started counting. SetActive and Reset use it to decide whether to
        /// touch the Tick subscription.
        /// </summary>
        protected bool IsTick;
        protected ILivingEntity LivingEntity;

        protected EatLastingEffect(IToolsService toolsService, IStatusEffectService statusEffectService)
            : base(toolsService)
        {
            StatusEffectService = statusEffectService;
        }

        public virtual bool IsActive => Data.HasValue;

        public override bool IsInit => LivingEntity != null;

        public virtual void Eat(int id, int metadata)
        {
            TryApplyEffect(StatusEffectService.GetEffectData(EffectType, id, metadata));
        }

        public override IList<IReleasable> Release()
        {
            ToolsService.TimeController.Tick -= TimeControllerOnTick;
            LivingEntity = null;
            return base.Release();
        }

        /// <summary>
        /// An effect loaded from NBT is applied here but not subscribed to Tick. The subscription
        /// happens when SetActive(true) later sees IsTick.
        /// </summary>
        public override void Initialize(ILivingEntity entity)
        {
            LivingEntity = entity;
            if (Data.HasValue)
            {
                IsTick = true;
                ApplyEffect();
            }
        }

        public override void Reset()
        {
            if (IsTick)
            {
                ToolsService.TimeController.Tick -= TimeControllerOnTick;
            }

            if (IsActive && IsInit && LivingEntity != null)
            {
                FinishEffect();
            }
        }

        public override void SetActive(bool isActive)
        {
            if (Enable != isActive)
            {
                Enable = isActive;
                if (Enable && IsTick)
                {
                    ToolsService.TimeController.Tick += TimeControllerOnTick;
                    LivingEntity.UpdateStatusEffects();
                }
                else if (IsTick)
                {
                    ToolsService.TimeController.Tick -= TimeControllerOnTick;
                }
            }
        }

        public void ApplySplash(int metadata, float distance)
        {
            var  statusEffectData = StatusEffectService.GetEffectData(EffectType, 438, metadata);
            // Duration shrinks linearly with distance and never drops below 1. For example,
            // duration 8 at distance 2 gives 8 * (2/4) = 4, and distance 4 or more gives 1.
            statusEffectData = new StatusEffectData((int) Mathf.Clamp(statusEffectData.Duration * ((4 - distance) / 4), 1, float.MaxValue), statusEffectData.Level, statusEffectData.Chance);
            TryApplyEffect(statusEffectData);
        }

        protected override void TimeControllerOnTick()
        {
            var effectData = Data.Value;
            if (effectData.Tick())
            {
                ToolsService.TimeController.Tick -= TimeControllerOnTick;
                FinishEffect();
            }
            else
            {
                Data = effectData;
            }
        }

        protected virtual void ApplyEffect()
        {
        }

        protected virtual void FinishEffect()
        {
            IsTick = false;
            PreviousLevel = -1;
            Data = null;
            LivingEntity.UpdateStatusEffects();
        }

        protected void TryApplyEffect(StatusEffectData effect)
        {
            // The roll passes when Chance is at least a random value in [0, 1], so a chance of 1
            // always applies. A null effect is ignored.
            if (effect != null && effect.Chance >= Random.Range(0f, 1f))
            {
                if (Data.HasValue)
                {
                    var effectData = Data.Value;
                    var isNeedUpdate = false;
                    // A longer effect refreshes the countdown. For example, with 100 ticks left, a
                    // duration-10 effect (200 ticks) sets both values to 200. A shorter one keeps
                    // the current timer.
                    if (effect.DurationPerTicks > effectData.TicksLeft)
                    {
                        isNeedUpdate = true;
                        effectData.DurationPerTicks = effect.DurationPerTicks;
                        effectData.TicksLeft = effect.DurationPerTicks;
                    }

                    // An equal or higher level replaces the current one. Data is stored before
                    // ApplyEffect because subclasses read the new level from Data.
                    if (effect.Level >= effectData.Level)
                    {
                        isNeedUpdate = true;
                        effectData.Level = effect.Level;
                        Data = effectData;
                        ApplyEffect();
                    }

                    Data = effectData;
                    if (isNeedUpdate)
                    {
                        LivingEntity.UpdateStatusEffects();
                    }
                }
                else
                {
                    // A new effect starts ticking and builds EffectData, whose countdown is
                    // Duration * 20 ticks.
                    IsTick = true;
                    ToolsService.TimeController.Tick += TimeControllerOnTick;
                    Data = new EffectData(effect);
                    ApplyEffect();
                    LivingEntity.UpdateStatusEffects();
                }
            }
        }
    }
}
