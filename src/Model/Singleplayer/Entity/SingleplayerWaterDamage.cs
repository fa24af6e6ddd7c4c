/*
 * Deals drowning damage to an entity while it is in water, or while it is raining and its block
 * can see the sky. Enable and Disable attach and detach a per-tick handler. That handler counts
 * ticks of exposure, deals 1 damage every 21 ticks and resets the count as soon as the entity is
 * out of the water and rain.
 */
using System.Collections.Generic;
using Planet.Model.Entity;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Singleplayer.Weather;
using Planet.Service.Tools;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity
{
    public class SingleplayerWaterDamage : ISingleplayerWaterDamage
    {
        private readonly IToolsService _toolsService;
        protected IWeatherService WeatherService;

        protected bool IsEnable;
        protected ILivingEntity Owner;

        private float _ticksAtWater = 0f;

        public SingleplayerWaterDamage(IToolsService toolsService, IWeatherService weatherService)
        {
            _toolsService = toolsService;
            WeatherService = weatherService;

        }
        
        public void Initialize(ILivingEntity owner)
        {
            Owner = owner;
        }

        public IList<IReleasable> Release()
        {
            _toolsService.TimeController.Tick -= TimeControllerOnTick;
            Owner = null;
            return new List<IReleasable>();
        }

        /// <summary>
        /// The guard keeps the tick handler from being removed when it was never added.
        /// </summary>
        public void Disable()
        {
            if (IsEnable)
            {
                IsEnable = false;
                _toolsService.TimeController.Tick -= TimeControllerOnTick;
            }
        }

        public void Enable()
        {
            // The guard keeps a second Enable from attaching the handler twice.
            if (!IsEnable)
            {
                IsEnable = true;
                _toolsService.TimeController.Tick += TimeControllerOnTick;
            }
        }

        void TimeControllerOnTick()
        {
            // && binds tighter than ||, so the check is: in water, or both raining and under open
            // sky.
            if (Owner.IsInWater || WeatherService.IsRain && Owner.Map.CanBlockSeeTheSky(Owner.Position3I))
            {
                // The count is compared before it is incremented, so damage comes when it reaches
                // 20, on the 21st exposed tick, and then restarts from 0.
                if (_ticksAtWater++ >= 20f)
                {
                    Owner.DamageEntity(1f, protocol.pDamageType.DROWNED, null);
                    _ticksAtWater = 0;
                }
            }
            else if (_ticksAtWater > 0)
            {
                _ticksAtWater = 0;
            }
        }
    }
}
