/*
 * Permanent regeneration that adds 1 health every 50 time-controller ticks while enabled.
 */
using Planet.Service.Tools;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class InfinityRegenerationStatusEffect : InfinityStatusEffect
    {
        private readonly IToolsService _toolsService;
        private const int TicksBetweenApplyEffect = 50;
        /// <summary>
        /// Counts ticks since the last heal. OnDisable does not reset it, so a re-enabled effect
        /// resumes the partial count.
        /// </summary>
        private int _ticks;

        public InfinityRegenerationStatusEffect(IToolsService toolsService)
        {
            _toolsService = toolsService;
        }

        protected override pStatusEffectType EffectType => pStatusEffectType.STATUS_EFFECT_REGENERATION;

        private void TimeControllerOnTick()
        {
            _ticks+=1;
            if (_ticks >= TicksBetweenApplyEffect)
            {
                LivingEntity.Health += 1;
                _ticks = 0;
            }
        }

        protected override void OnDisable()
        {
            _toolsService.TimeController.Tick -= TimeControllerOnTick;
        }

        /// <summary>
        /// The handler is subscribed only while enabled; the base SetActive calls this once per
        /// state change.
        /// </summary>
        protected override void OnEnable()
        {
            _toolsService.TimeController.Tick += TimeControllerOnTick;
        }
    }
}
