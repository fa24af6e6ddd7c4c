/*
 * Owns the current time controller, built by the factory from the game mode's name, and forwards
 * every query and call to it. Its own Tick event is relayed from whichever controller is current,
 * so listeners stay attached across controller swaps. CreateTimeController must run before any
 * other member is used, since they all dereference the current controller.
 */
using System;
using Planet.Controller;
using Planet.Enums;
using Planet.Tools;
using UnityEngine;
using Uniject;
using Uniject.Interface;

namespace Planet.Scripts.Controller
{
    public class TimeControllerManager : ITimeControllerManager
    {
        private readonly IGenericFactory<ITimeController> _timeControllerFactory;
        private ITimeController _timeController;

        public TimeControllerManager(IGenericFactory<ITimeController> timeControllerFactory)
        {
            _timeControllerFactory = timeControllerFactory;
        }

        public int DayTicks => _timeController.DayTicks;
        public bool IsDay => _timeController.IsDay;
        public bool IsNight => _timeController.IsNight;
        public bool IsSleepingTime => _timeController.IsSleepingTime;
        public bool IsSunRise => _timeController.IsSunRise;
        public bool IsSunSet => _timeController.IsSunSet;
        public TimeDate Now => _timeController.Now;
        public bool Paused => _timeController.Paused;
        public long Ticks => _timeController.Ticks;
        /// <summary>
        /// Subscribers here outlive controller replacement; only the internal handler moves from
        /// one controller to the next.
        /// </summary>
        public event Action Tick;

        public void CreateTimeController(GameMode gameMode)
        {
            // The previous controller is released first, so only one exists at a time.
            ReleaseTimeController();
            
            _timeController = _timeControllerFactory.Create(gameMode.ToString());
            // The controller keeps only its newest Tick subscriber, so this handler displaces any
            // earlier one.
            _timeController.Tick += TimeControllerOnTick;
        }

        public void Init(long ticks)
        {
            _timeController.Init(ticks);
        }

        public void PauseTime()
        {
            _timeController.PauseTime();
        }

        public void ReleaseTimeController()
        {
            // Repeated calls do nothing once the controller is gone.
            if (_timeController == null)
                return;
            
            _timeControllerFactory.Release((IReleasable)_timeController);
            _timeController.Tick -= TimeControllerOnTick;
            _timeController = null;
        }

        public void ResumeTime()
        {
            _timeController.ResumeTime();
        }

        public void SubscribeToTicksCustom(Action action, int period)
        {
            _timeController.SubscribeToTicksCustom(action, period);
        }

        public void UnsubscribeFromTicksCustom(Action action, int period = -1)
        {
            _timeController.UnsubscribeFromTicksCustom(action, period);
        }

        private void TimeControllerOnTick()
        {
            if (Tick != null)
                Tick();
        }
    }
}
