/*
 * Tracks whether a living entity is on fire and applies fire damage on time-controller ticks.
 * Initialize must set the owner before IsBurning or a tick is used, because both read its status
 * effects. Enable and Disable attach and detach the tick handler, and _isEnable keeps it from
 * being attached twice. Each tick may end burning after a timeout or in water or rain, ignite
 * sunlight-sensitive owners under full sky light by day, ignite owners in lava, and deal damage.
 * The state is saved to and restored from a single NBT byte.
 */
using System;
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Model.Entity;
using Planet.Model.Singleplayer.StatusEffects;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Singleplayer.Weather;
using Planet.Service.Tools;
using protocol;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity
{
    public class SingleplayerBurning : ISingleplayerBurning
    {
        private readonly IToolsService _toolsService;
        private IWeatherService _weatherService;
        private const float BurningTime = 8f;

        private bool _isBurning;
        /// <summary>
        /// -1 means no timeout is running; otherwise it holds the tick at which the current burn
        /// began.
        /// </summary>
        private long _burningStart = -1;
        private bool _isEnable;
        private long _lastFireDamage;
        private ILivingEntity _owner;

        public SingleplayerBurning(IToolsService toolsService, IWeatherService weatherService)
        {
            _toolsService = toolsService;
            _weatherService = weatherService;
        }

        public virtual bool IsBurning
        {
            get { return _isBurning; }
            set
            {
                // Fire resistance blocks switching the flag on but still lets it switch off. A
                // timeout start is recorded only for an ignition that resistance does not block.
                if (_isBurning != value)
                {
                    bool fireResistStatus = _owner.StatusEffectsFactory.GetProcessor<FireResistStatusEffect>(pStatusEffectType.FireResistance.ToString()).IsActive;
                    if (!fireResistStatus || !value)
                    {
                        _isBurning = value;
                    }

                    if (value && !fireResistStatus)
                    {
                        _burningStart = _toolsService.TimeController.Ticks;
                    }
                    else
                    {
                        _burningStart = -1;
                    }

                    OnChangeBurning();
                }
            }
        }

        public IList<IReleasable> Release()
        {
            Disable();
            _weatherService = null;
            _owner = null;
            return new List<IReleasable>();
        }

        public void Disable()
        {
            if (_isEnable)
            {
                _isEnable = false;
                _toolsService.TimeController.Tick -= TimeControllerOnTick;
            }
        }

        public void Enable()
        {
            if (!_isEnable)
            {
                _isEnable = true;
                _toolsService.TimeController.Tick += TimeControllerOnTick;
            }
        }

        public void Initialize(ILivingEntity owner)
        {
            _owner = owner;
        }

        public void Initialize(ILivingEntity owner, Controller.Environment.IEnvironmentController environmentController)
        {
            Initialize(owner);
        }

        private void TimeControllerOnTick()
        {
            if (_owner == null || !_owner.IsAlive) return;
            bool fireResistStatus = _owner.StatusEffectsFactory.GetProcessor<FireResistStatusEffect>(pStatusEffectType.FireResistance.ToString()).IsActive;
            if (fireResistStatus)
            {
                return;
            }
            
            if (_owner.IsBurning && _burningStart != -1)
            {
                // Burning ends once 160 ticks have passed since _burningStart. For example, a burn
                // started at tick 1000 stops at tick 1160, or earlier in water or rain.
                if (_toolsService.TimeController.Ticks - _burningStart >= 20 * 8 || _owner.IsInWater || OwnerUnderRain())
                {
                    IsBurning = false;
                }
            }

            if (_owner.IsAfraidOfSunlight)
            {
                byte level = _owner.Map.GetBlockData(_owner.Position3I).SkyLight;

                // For sunlight-sensitive owners, full sky light (15) suspends the timeout by
                // clearing _burningStart, so they keep burning in the open. Moving into lower
                // light restarts the timeout from the current tick.
                if (_isBurning)
                {
                    if (OwnerUnderRain())
                    {
                        IsBurning = false;
                    }
                    else if (level == 15 && _burningStart != -1)
                    {
                        _burningStart = -1;
                    }
                    else if (level < 15 && _burningStart == -1)
                    {
                        _burningStart = _toolsService.TimeController.Ticks;
                    }
                }
                else
                {
                    if (level == 15 && !_owner.IsInWater && _toolsService.TimeController.IsDay && !OwnerUnderRain())
                    {
                        IsBurning = true;
                    }
                }
            }

            // Lava reignites the owner on every tick, whatever the earlier checks in this pass
            // decided.
            if (_owner.IsInLava)
            {
                IsBurning = true;
            }

            // Damage of 1 is dealt when more than 20 ticks have passed since the last hit: after a
            // hit at tick 100, the next comes at tick 121.
            if (IsBurning && _toolsService.TimeController.Ticks - _lastFireDamage > 20)
            {
                _lastFireDamage = _toolsService.TimeController.Ticks;
                _owner.DamageEntity(1f, pDamageType.Fire);
            }
        }

        private bool OwnerUnderRain()
        {
            // Rain only counts when the owner's block sees the sky, its chunk allows precipitation
            // and the weather service reports rain.
            return _owner.Map.CanBlockSeeTheSky(_owner.Position3I)
                && _owner.Map.GetChunk(_owner.ChunkPosition).CanPrecipitate
                && _weatherService.IsRain;
        }

        protected virtual void OnChangeBurning()
        {
            Action handler = ChangeBurning;
            if (handler != null) handler();
        }

        public event Action ChangeBurning;

        #region Nbt

        public void SaveToNbt(List<NbtTag> tags)
        {
            tags.Add(new NbtByte("Fire", (byte)(IsBurning ? 1 : 0)));
        }

        public void LoadFromNbt(NbtCompound compound)
        {
            // Goes through the setter, so fire resistance and the owner requirement apply on load
            // too.
            IsBurning = compound.Get<NbtByte>("Fire").Value == 1;
        }

        #endregion
    }
}
