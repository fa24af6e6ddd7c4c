/*
 * Drives the game clock from the server's tick count. Init stores the server tick and the local
 * time, and each unpaused update works out the current server tick from the local time elapsed
 * since then. It ticks only when that number changes.
 */
using System;
using Planet.View;
using TimeController = Planet.Controller.TimeController;
using Uniject.Impl;

namespace Planet.Controller
{
    internal class MultiplayerTimeController : TimeController
    {
        /// <summary>
        /// 0.02 ticks per millisecond is one tick every 50 ms.
        /// </summary>
        private const float TickPerMillisecond = 0.02f;
        private DateTime _initialClientTime;
        private long _initialServerTick;
        public MultiplayerTimeController(IUnityEventService eventService) : base(eventService)
        {
        }

        public override void EventServiceOnUpdate()
        {
            if (Paused)
            {
                return;
            }

            base.EventServiceOnUpdate();
            // For example, 1,000 ms after Init(100) this gives 100 + 1000 × 0.02 = 120.
            var currentServerTime =
                (long)(_initialServerTick + (DateTime.Now - _initialClientTime).TotalMilliseconds*TickPerMillisecond);

            if (currentServerTime == Ticks)
            {
                return;
            }

            Ticks = currentServerTime;
            DoTick();
            DoTickCustom();
        }

        public override void Init(long ticks)
        {
            base.Init(ticks);
            _initialServerTick = ticks;
            _initialClientTime = DateTime.Now;
        }
    }
}
