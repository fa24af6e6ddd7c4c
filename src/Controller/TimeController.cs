/*
 * Keeps game time as a tick count, at 20 ticks per second and 24000 ticks per day, and derives
 * time-of-day flags from the position within the current day. Subscribers can listen to a single
 * Tick event or register actions that run every N ticks; the protected DoTick and DoTickCustom
 * raise them. Nothing here advances Ticks, which is left to derived classes through the protected
 * setter and the virtual members. The controller starts paused.
 */
using System;
using System.Collections.Generic;
using Planet.Tools;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller
{
    public class TimeController : ITimeController, IReleasable
    {
        private const int DayStart = 0;
        private const int EveningStart = 12000;
        public const int MaxSleepingTicks = 23458;
        public const int MillisecondsInTick = 50;
        public const int MillisecondsToSecond = 1000;
        public const int MinSleepingTicks = 12541;
        private const int MorningStart = 20400;
        private const int NightStart = 13800;
        public const int TickPerSecond = 20;
        private readonly IndexedDictionary<int, List<Action>> _tickCustomSubscribers;

        public TimeController(IUnityEventService eventService)
        {
            _tickCustomSubscribers = new IndexedDictionary<int, List<Action>>();

            PauseTime();
            
            eventService.Update += EventServiceOnUpdate;
        }

        /// <summary>
        /// Ticks of 50000 gives 50000 % 24000 = 2000, which falls within IsDay.
        /// </summary>
        public int DayTicks => (int) (Ticks % 24000L);
        public bool IsDay => DayTicks >= 0 && DayTicks < EveningStart;
        /// <summary>
        /// The ranges overlap: 14000 is both night and sunset, and sleeping time spans 12541 to
        /// 23458 inclusive.
        /// </summary>
        public bool IsNight => DayTicks >= NightStart && DayTicks < 22200;
        public bool IsSleepingTime => DayTicks >= MinSleepingTicks && DayTicks <= MaxSleepingTicks;
        public bool IsSunRise => DayTicks >= MorningStart && DayTicks < 24000;
        public bool IsSunSet => DayTicks >= EveningStart && DayTicks < 15600;
        public TimeDate Now => new TimeDate((uint) DayTicks);
        public bool Paused { get; private set; }

        public long Ticks { get; protected set; }

        public IList<IReleasable> Release()
        {
            _tick = null;
            _tickCustomSubscribers.Clear();
            return null;
        }

        public virtual void Init(long ticks)
        {
            Ticks = ticks;
        }

        public void PauseTime()
        {
            Paused = true;
        }

        public void ResumeTime()
        {
            // Resuming also sets Unity's global time scale back to normal speed; pausing does not
            // change it.
            Time.timeScale = 1f;
            Paused = false;
        }

        /// <summary>
        /// Actions are grouped by period, and the same action added twice runs twice.
        /// </summary>
        public void SubscribeToTicksCustom(Action action, int period)
        {
            if (period <= 0)
                throw new ArgumentException("Period argument should be greater than 0.");
            
            var itemIndex = _tickCustomSubscribers.IndexOfKey(period);
            if (itemIndex == -1)
            {
                _tickCustomSubscribers.Add(period, new List<Action> {action});
            }
            else
            {
                _tickCustomSubscribers.Values[itemIndex].Add(action);
            }
        }

        /// <summary>
        /// A registered period removes one occurrence from that period only. Any other period,
        /// including the default -1, removes every occurrence from all periods.
        /// </summary>
        public void UnsubscribeFromTicksCustom(Action action, int period = -1)
        {
            var itemIndex = _tickCustomSubscribers.IndexOfKey(period);
            if (itemIndex > -1)
            {
                _tickCustomSubscribers.Values[itemIndex].Remove(action);
            }
            else
            {
                for (var i = 0; i < _tickCustomSubscribers.Count; i++)
                    while (_tickCustomSubscribers.Values[i].Contains(action))
                        _tickCustomSubscribers.Values[i].Remove(action);
            }
        }

        private event Action _tick;

        public event Action Tick
        {
            // Adding a handler discards all earlier ones, so only the most recent subscriber
            // receives Tick.
            add
            {
                _tick = null;
                _tick += value;
            }
            remove => _tick -= value;
        }

        public virtual void EventServiceOnUpdate()
        {
            AABB.AABBPool.CleanPool();
        }

        protected void DoTick()
        {
            if (_tick != null)
                _tick();
        }

        /// <summary>
        /// Fires each group whose period divides the current tick count: at Ticks 40, periods 10
        /// and 20 run and 30 does not, and at Ticks 0 every group runs.
        /// </summary>
        protected void DoTickCustom()
        {
            if (_tickCustomSubscribers == null) 
                return;
            
            for (var i = 0; i < _tickCustomSubscribers.Count; i++)
            {
                var period = _tickCustomSubscribers.Keys[i];
                if (Ticks % period == 0)
                {
                    for (var j = 0; j < _tickCustomSubscribers.Values[i].Count; j++)
                    {
                        _tickCustomSubscribers.Values[i][j]();
                    }
                }
            }
        }
    }
}
