/*
 * Exposes the game clock as a tick count with day-phase flags, a Tick event, pause and resume, and
 * subscriptions that take a period in ticks; Init takes a starting tick count.
 */
using System;
using Planet.Tools;

namespace Planet.Controller
{
    /// <summary>
    /// Game clock counted in ticks, 24000 to a day.
    /// </summary>
    public interface ITimeController
    {
        event Action Tick;

        int DayTicks { get; }
        bool IsDay { get; }
        bool IsNight { get; }
        bool IsSleepingTime { get; }
        bool IsSunRise { get; }
        bool IsSunSet { get; }
        TimeDate Now { get; }
        bool Paused { get; }
        long Ticks { get; }

        void Init(long ticks);
        void PauseTime();
        void ResumeTime();
        void SubscribeToTicksCustom(Action action, int period);
        void UnsubscribeFromTicksCustom(Action action, int period = -1);
    }
}
