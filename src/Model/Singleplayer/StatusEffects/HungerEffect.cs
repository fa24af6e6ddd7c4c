/*
 * A timed hunger effect that drains one hunger point from a survival player while it counts down,
 * at a rate that rises with level.
 */
using System.Collections.Generic;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Tools;
using protocol;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class HungerEffect : EatLastingEffect
    {
        private const int TicksBetweenApplyEffect = 25;
        private ISurvivalSingleplayerPlayer _singleplayerPlayer;

        public HungerEffect(IToolsService toolsService, IStatusEffectService statusEffectService)
            : base(toolsService, statusEffectService)
        {
        }

        protected override pStatusEffectType EffectType => pStatusEffectType.STATUS_EFFECT_HUNGER;

        public override void Initialize(ILivingEntity livingEntity)
        {
            // This is null when the entity is not a survival player. In that case the timer still
            // runs but nothing is drained.
            _singleplayerPlayer = livingEntity as ISurvivalSingleplayerPlayer;
            base.Initialize(livingEntity);
        }

        public override IList<IReleasable> Release()
        {
            _singleplayerPlayer = null;
            return base.Release();
        }

        protected override void TimeControllerOnTick()
        {
            // Integer division sets the interval: level 0 drains every 25 ticks, level 1 every 12,
            // and level 4 every 5.
            var ticksBetweenApplyEffect = TicksBetweenApplyEffect / (Data.Value.Level + 1);
            // Elapsed ticks are measured before base ticks the countdown. Draining stops while
            // hunger is already 0.
            if ((Data.Value.DurationPerTicks-Data.Value.TicksLeft)%ticksBetweenApplyEffect == 0 &&  
                _singleplayerPlayer != null && _singleplayerPlayer.Hunger.HungerLevel > 0)
            {
                _singleplayerPlayer.Hunger.Hunger(1);
            }
            base.TimeControllerOnTick();
        }
    }
}
