/*
 * A Unity component that turns two callbacks, each taking a string, into events with no
 * parameters: a memory warning, and a report that the application crashed on its previous run,
 * which is also logged as a warning.
 */
using System;
using Planet.Tools;
using UnityEngine;

namespace Planet.View.CrashWatcher
{
    public class CrashWatcher : MonoBehaviour
    {
        public event Action MemoryWarning;
        public event Action CrachedLastTime;

        /// <summary>
        /// The string argument is ignored, and nothing happens when no handler is subscribed.
        /// </summary>
        public void ReceivedMemoryWarning(string param)
        {
            if (MemoryWarning != null)
                MemoryWarning();
        }

        public void ApplicationCrashedLastTime(string param)
        {
            SLogger.LogWarning(() => "Unity - CrashWatcher - ApplicationCrashedLastTime");
            if (CrachedLastTime != null) CrachedLastTime();
        }
    }
}
