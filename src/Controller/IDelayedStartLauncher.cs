using System;

namespace Planet.Controller
{
    /// <summary>
    /// Runs actions after a delay, once or repeating, until StopAll.
    /// </summary>
    public interface IDelayedStartLauncher
    {
        void PerformAction(Action action, long milliseconds = 0, bool inMainThread = true, bool repeat = false);

        void StopAll();
    }
}
