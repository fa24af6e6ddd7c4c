/*
 * Adds one named animation to a stats row, played forward by PlayAnimation and backward by
 * RewindAnimation. Subclasses must set AnimatingName before either is called, since both look the
 * clip up by that name.
 */
using Planet.Service.Localization;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.HUD.Stats
{
    public class AnimatingStatsBase : StatsViewBase, IAnimatingStatsBase
    {
        [Specify]
        private Animation _animation;

        public AnimatingStatsBase(TestableGameObject obj, string armor, ILocalizationService localizationService) : base(obj, armor, localizationService)
        {
            _animation.enabled = true;
        }

        /// <summary>
        /// Set by subclass constructors, e.g. HungerStats or LivesStats.
        /// </summary>
        protected string AnimatingName { get; set; }

        public void PlayAnimation()
        {
            var state = _animation[AnimatingName];
            // A forward play already running is left alone; a stopped clip or one playing backward
            // is switched to forward speed and played.
            if (_animation.IsPlaying(AnimatingName) && state.speed > 0)
            {
                return;
            }

            state.speed = 1;
            _animation.Play(AnimatingName);
        }

        public void RewindAnimation()
        {
            var state = _animation[AnimatingName];
            // A negative speed plays the clip backward from its current frame; the next PlayAnimation
            // plays it forward from there.
            state.speed = -1;
            _animation.Play(AnimatingName);
        }
    }
}
