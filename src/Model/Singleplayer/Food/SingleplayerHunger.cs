/*
 * Tracks a player's food bar, saturation and exhaustion, turning activity into hunger and hunger
 * into healing or starvation damage. Moving, jumping, punching and breaking blocks add exhaustion
 * through ChangeHunger. Each time exhaustion passes 4, one saturation point is spent, or one food
 * point once saturation is gone. A handler on TimeController.Tick raises ChangeHealth every 80
 * ticks: +1 when the bar is at 17 or more and the player is hurt, -1 when the bar is empty and
 * health is above 1. Initialize must run before calls that read _entity, and _isTick records
 * whether the handler is subscribed.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Singleplayer.Difficulty;
using Planet.Service.Tools;
using LibNbt.Tags;
using protocol;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Model.Singleplayer.Food
{
    public class SingleplayerHunger : ISingleplayerHunger
    {
        private readonly IToolsService _toolsService;
        private readonly ISingleplayerFoodService _foodService;
        private readonly IGameDifficulty _gameDifficulty;
        private readonly IProcessEventService _processEventService;
        
        /// <summary>
        /// Distance reported through Moved that has not yet been charged; Move spends it one unit
        /// at a time.
        /// </summary>
        private float _dist;

        private ISingleplayerPlayer _entity;

        /// <summary>
        /// Accumulates fractional costs until ChangeHunger resets it to 0 on passing 4.
        /// </summary>
        private float   _exhaustionLevel;
        private int     _foodTickTimer;
        /// <summary>
        /// Set when the methods here subscribe TimeControllerOnTick, and cleared when they
        /// unsubscribe it; they check it so the handler isn't added twice.
        /// </summary>
        private bool    _isTick;
        /// <summary>
        /// Stored as an int although foods give fractional saturation, so values are truncated; Eat
        /// and Hunger keep it at or below HungerLevel.
        /// </summary>
        private int     _saturationLevel;

        public SingleplayerHunger(IToolsService toolsService, IProcessEventService processEventService, ISingleplayerFoodService foodService, IGameDifficulty gameDifficulty)
        {
            _toolsService = toolsService;
            _foodService = foodService;
            _gameDifficulty = gameDifficulty;
            _processEventService = processEventService;

            // A new instance starts full: 20 food points and 20 saturation.
            HungerLevel = 20;
            _saturationLevel = 20;
        }

        public event Action<int> ChangeHealth;

        public short HungerLevel { get; private set; }

        /// <summary>
        /// Needs Initialize to have run, since it unsubscribes from _entity before clearing it.
        /// </summary>
        public IList<IReleasable> Release()
        {
            ChangeHealth = null;
            _toolsService.TimeController.Tick -= TimeControllerOnTick;
            _entity.DamagePlayer -= EntityOnDamagePlayer;
            _entity = null;

            return null;
        }

        public void Eat(int id)
        {
            // In peaceful mode eating leaves every level alone and only makes sure the healing
            // tick runs; Hunger and ChangeHunger do the same.
            if (_gameDifficulty.PeacefulMode)
            {
                if (!_isTick)
                {
                    _isTick = true;
                    _toolsService.TimeController.Tick += TimeControllerOnTick;
                }
                return;
            }
            
            // Looks up metadata 0 only, so entries under other metadata aren't reached here; an
            // unknown id adds zero food and saturation.
            var food = _foodService.GetStat(id);
            HungerLevel = (short)MathU.Clamp (HungerLevel + food.FoodLevel, 0, 20);
            // Saturation is capped by the new food level and truncated: at food 15 and saturation
            // 3, eating a (4, 9.6) food gives food 19 and saturation 12.6, stored as 12.
            _saturationLevel = (int)MathU.Clamp(_saturationLevel + food.SaturationLevel, 0, HungerLevel);

            
            // Healing needs 17 or more, so landing in 1 to 16 stops the tick, while 17 or more
            // with missing health starts it with a fresh timer.
            if (_isTick && HungerLevel > 0 && HungerLevel < 17)
            {
                _isTick = false;
                _toolsService.TimeController.Tick -= TimeControllerOnTick;
            }
            else if (!_isTick && HungerLevel >= 17 && _entity.Health < _entity.MaxHealth)
            {
                _isTick = true;
                _foodTickTimer = 0;
                _toolsService.TimeController.Tick += TimeControllerOnTick;
            }
            _processEventService.ProcessMyPlayerUpdatedEvent(new pPlayer()
            {
                food_points = HungerLevel,
            });
        }

        public void Hunger(int amount)
        {
            if (_gameDifficulty.PeacefulMode)
            {
                if (!_isTick)
                {
                    _isTick = true;
                    _toolsService.TimeController.Tick += TimeControllerOnTick;
                }
                return;
            }

            // The level stops at 0, so an amount larger than the current level leaves it at 0,
            // and the starvation tick starts on exactly 0.
            HungerLevel = (short)Math.Max(HungerLevel - amount, 0);
            // Saturation can't exceed the food bar, so losing food can also cut saturation.
            _saturationLevel = (int)MathU.Clamp (_saturationLevel, 0, HungerLevel);
            
            // Reaching 0 starts the starvation timer from 0; a bar in 1 to 16 stops a running
            // tick, and 17 or more leaves it as it is.
            if (!_isTick && HungerLevel == 0)
            {
                _isTick = true;
                _foodTickTimer = 0;
                _toolsService.TimeController.Tick += TimeControllerOnTick;
            }
            else if (_isTick && HungerLevel > 0 && HungerLevel < 17)
            {
                _isTick = false;
                _toolsService.TimeController.Tick -= TimeControllerOnTick;
            }

            _processEventService.ProcessMyPlayerUpdatedEvent(new pPlayer()
            {
                food_points = HungerLevel,
            });
        }

        public void Initialize(ILivingEntity owner)
        {
            // The cast throws InvalidCastException if owner isn't an ISingleplayerPlayer.
            _entity = (ISingleplayerPlayer)owner;
            _entity.DamagePlayer += EntityOnDamagePlayer;
        }

        public void LoadFromNbt(NbtCompound compound)
        {
            HungerLevel = compound.Get<NbtShort>("Hunger").Value;
            _saturationLevel = compound.Get<NbtShort>("Saturation").Value;
            _exhaustionLevel = compound.Get<NbtFloat>("Exhaustion").Value;
            
            // Starts the tick for a starving or well-fed saved bar so starvation or healing
            // resumes after loading; the timer keeps its current value.
            if (HungerLevel == 0 || HungerLevel >= 17)
            {
                _isTick = true;
                _toolsService.TimeController.Tick += TimeControllerOnTick;
            }
        }

        public void Move(pMovementType type)
        {
            // Jumps cost a fixed amount per call; the other listed types are charged only against
            // distance banked by Moved. After Moved(2.5), two WALKING calls each spend one unit
            // and add 0.009, leaving 0.5, and a third adds nothing.
            switch (type)
            {
                case pMovementType.SPRINT_JUMPING:
                    ChangeHunger(0.4f);
                    break;
                case pMovementType.JUMPING:
                    ChangeHunger(0.2f);
                    break;
                case pMovementType.WALKING:
                    if (_dist > 1)
                    {
                        _dist--;
                        ChangeHunger(0.009f);
                    }
                    break;
                case pMovementType.SPRINT_RUNNING:
                    if (_dist > 1)
                    {
                        _dist--;
                        ChangeHunger(0.1f);
                    }
                    break;
                case pMovementType.STANDING:
                case pMovementType.CRAWLING:
                    if (_dist > 1)
                    {
                        _dist--;
                        ChangeHunger(0.01f);
                    }
                    break;
                default:
                    break;
            }
        }

        public void Moved(float dist)
        {
            _dist += dist;
        }

        public void Punch()
        {
            ChangeHunger(0.3f);
        }

        public void RemoveBlock()
        {
            ChangeHunger(0.025f);
        }

        public void Reset()
        {
            // Exhaustion, the timer and the tick subscription are left unchanged.
            HungerLevel = 20;
            _saturationLevel = 20;
        }

        public void SaveToNbt(List<NbtTag> tags)
        {
            tags.Add(new NbtShort("Hunger", HungerLevel));
            tags.Add(new NbtShort("Saturation", (short)_saturationLevel));
            tags.Add(new NbtFloat("Exhaustion", _exhaustionLevel));
        }

        private void EntityOnDamagePlayer(long? id, pDamageType pDamageType)
        {
            // Being hurt while the bar is at 17 or more starts regeneration if it isn't running
            // yet.
            if (!_isTick && HungerLevel >= 17 && _entity.Health < _entity.MaxHealth)
            {
                _isTick = true;
                _foodTickTimer = 0;
                _toolsService.TimeController.Tick += TimeControllerOnTick;
            }
        }

        private void TimeControllerOnTick()
        {
            _foodTickTimer++;

            // Stops when the bar is non-empty and health is full, or when the player is dead; a
            // starving player at full health keeps ticking so damage can begin.
            if ((HungerLevel != 0 && _entity.Health >= _entity.MaxHealth) || !_entity.IsAlive)
            {
                _foodTickTimer = 0;
                _isTick = false;
                _toolsService.TimeController.Tick -= TimeControllerOnTick;
            }
            else if (_foodTickTimer == 80)
            {
                // Acts only when the timer hits exactly 80, then resets it. With a bar in 1 to 16
                // neither case applies, and the tick keeps running without effect.
                if ((HungerLevel == 0 && _entity.Health > 1) || (HungerLevel >= 17 && _entity.Health < _entity.MaxHealth))
                {
                    // Healing costs food: ChangeHunger(6) pushes exhaustion past 4 at once,
                    // spending one saturation or food point. In peaceful mode ChangeHunger returns
                    // early, so healing is free.
                    var diff = HungerLevel == 0 ? -1 : (HungerLevel >= 17 ? 1 : 0);
                    if (diff > 0)
                        ChangeHunger(6);
                    OnChangeHp(diff);
                }
                _foodTickTimer = 0;
            }
        }

        private void ChangeHunger(float diff)
        {
            if (_gameDifficulty.PeacefulMode)
            {
                if (!_isTick)
                {
                    _isTick = true;
                    _toolsService.TimeController.Tick += TimeControllerOnTick;
                }
                return;
            }

            _exhaustionLevel += diff;

            // Exhaustion is reset rather than reduced by 4: 14 punches at 0.3 reach 4.2, and the
            // extra 0.2 is dropped.
            if (_exhaustionLevel > 4)
            {
                _exhaustionLevel = 0;

                if (_saturationLevel > 0)
                {
                    _saturationLevel--;
                }
                else if (HungerLevel > 0)
                {
                    HungerLevel--;

                    // A drop to 0 starts starvation when idle; while ticking, any drop below 17, 0
                    // included, stops the tick.
                    if (!_isTick && HungerLevel == 0)
                    {
                        _isTick = true;
                        _foodTickTimer = 0;
                        _toolsService.TimeController.Tick += TimeControllerOnTick;
                    }
                    else if (_isTick && HungerLevel < 17)
                    {
                        _isTick = false;
                        _toolsService.TimeController.Tick -= TimeControllerOnTick;
                    }

                    // Only a change of food points is reported; spending saturation sends no
                    // update.
                    _processEventService.ProcessMyPlayerUpdatedEvent(new pPlayer()
                    {
                        food_points = HungerLevel,
                    });
                }
            }
        }

        private void OnChangeHp(int diff)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call can't cause a NullReferenceException.
            Action<int> handler = ChangeHealth;
            if (handler != null) handler(diff);
        }
    }
}
