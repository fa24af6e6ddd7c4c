/*
 * Advances game ticks in single player at a fixed 0.05-second step taken from frame time, and does
 * nothing, not even the base update, while paused.
 */
using Uniject.Impl;
using UnityEngine;

namespace Planet.Controller
{
    public class SingleplayerTimeController : TimeController
    {
        private float _currentTime;

        public SingleplayerTimeController(IUnityEventService eventService)
            : base(eventService)
        {
        }

        public override void EventServiceOnUpdate()
        {
            if (Paused)
            {
                return;
            }

            base.EventServiceOnUpdate();

            _currentTime += Time.deltaTime;
            // Leftover time carries over: a 0.12-second frame gives two ticks and keeps about 0.02
            // seconds for the next frame.
            while (_currentTime >= 0.05f)
            {
                Ticks++;
                DoTick();
                DoTickCustom();
                _currentTime -= 0.05f;
            }
        }
    }
}
