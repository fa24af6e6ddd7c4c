/*
 * Reports whether the previous run crashed, a rate-us suppression flag, and a start and final look
 * radius; ResetCrashFlag resets the crash state.
 */
namespace Planet.Service.CrashWatcher
{
    using UnityEngine;

    public interface ICrashWatcherService
    {
        bool CrashedLastTime { get; }

        bool DontShowRateUs { get; }

        int FinalLookRadius { get; }

        int StartLookRadius { get; }

        void ResetCrashFlag();
    }
}
