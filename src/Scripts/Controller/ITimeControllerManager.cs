/*
 * Marked obsolete in favour of IToolsService.TimeController, this interface exposes game time as
 * ticks with day, night, sunrise, sunset and sleeping flags, a Tick event and pause control.
 * CreateTimeController builds a controller for a game mode and ReleaseTimeController releases it.
 * Its exception doc says modes other than Creative or Survival are unsupported.
 */
namespace Planet.Scripts.Controller
{
    using System;
    using Planet.Enums;
    using Planet.Tools;

    /// <exception cref="Planet.Model.Network.GameMode.Common.UnsupportedGameModeException">
    /// Thrown when the game mode isn't equal to <see cref="GameMode.Creative"/> or <see cref="GameMode.Survival"/>
    /// </exception>
    [Obsolete("use IToolsService.TimeController instead")]
    public interface ITimeControllerManager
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

        void CreateTimeController(GameMode timeController);

        void SubscribeToTicksCustom(Action action, int period);

        /// <summary>
        /// The period defaults to -1, so callers can omit it when unsubscribing.
        /// </summary>
        void UnsubscribeFromTicksCustom(Action action, int period = -1);

        void ReleaseTimeController();
    }
}
