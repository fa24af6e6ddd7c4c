using System;
using UnityEngine;

namespace Planet.Tools
{
    /// <summary>
    /// The game's log, written through the engine's Debug. Log and LogWarning write only while
    /// logging is enabled and, when a component is named, only for components in
    /// EnabledComponents; errors, exceptions, forced lines and report lines are always written.
    /// Lines are tagged with their component and, once known, the device pin; exceptions go to
    /// Debug.LogException as they are.
    /// </summary>
    public static class SLogger
    {
        [Flags]
        public enum LogComponents
        {
            Actions = 1 << 0,
            Ads = 1 << 1,
            Blocks = 1 << 2,
            Effects = 1 << 3,
            Errors = 1 << 4,
            Events = 1 << 5,
            FingerGestures = 1 << 6,
            Friendship = 1 << 7,
            GUI = 1 << 8,
            GameConfiguration = 1 << 9,
            IO = 1 << 10,
            Map = 1 << 11,
            Messages = 1 << 12,
            Mobs = 1 << 13,
            Network = 1 << 14,
            Options = 1 << 15,
            OwnedRooms = 1 << 16,
            Store = 1 << 17,
            Teleport = 1 << 18,
            Tools = 1 << 19,
            All = (1 << 20) - 1
        }

        static SLogger()
        {
            EnabledComponents = LogComponents.All;
        }

        /// <summary>
        /// Off until switched on; Log and LogWarning write nothing while it is off.
        /// </summary>
        public static bool Enabled { get; set; }

        public static LogComponents EnabledComponents { get; set; }

        /// <summary>
        /// The device's identifier, written at the start of every line once set.
        /// </summary>
        public static string DevicePin { get; set; }

        public static void Log(Func<string> message)
        {
            if (!Enabled)
            {
                return;
            }
            Write(LogType.Log, null, message());
        }

        /// <summary>
        /// The message is built only when the line is written, so a disabled log costs nothing; a
        /// null message writes nothing.
        /// </summary>
        public static void Log(LogComponents component, Func<string> message)
        {
            if (!IsEnabled(component))
            {
                return;
            }
            Write(LogType.Log, component, message());
        }

        public static void LogWarning(Func<string> message)
        {
            if (!Enabled)
            {
                return;
            }
            Write(LogType.Warning, null, message());
        }

        public static void LogWarning(LogComponents component, Func<string> message, Exception exception = null)
        {
            if (!IsEnabled(component))
            {
                return;
            }
            var text = message();
            if (exception != null)
            {
                text = text + "\n" + exception;
            }
            Write(LogType.Warning, component, text);
        }

        public static void LogError(string message)
        {
            Write(LogType.Error, null, message);
        }

        public static void LogError(LogComponents component, string message)
        {
            Write(LogType.Error, component, message);
        }

        public static void LogException(Exception exception)
        {
            Debug.LogException(exception);
        }

        public static void LogException(LogComponents component, Exception exception)
        {
            Debug.LogException(exception);
        }

        /// <summary>
        /// Written whatever Enabled says.
        /// </summary>
        public static void LogForcibly(string message)
        {
            Write(LogType.Log, null, message);
        }

        /// <summary>
        /// Lines meant for problem reports are kept whatever Enabled and EnabledComponents say.
        /// </summary>
        public static void LogToReport(LogComponents component, string message)
        {
            Write(LogType.Log, component, message);
        }

        private static bool IsEnabled(LogComponents component)
        {
            return Enabled && (EnabledComponents & component) != 0;
        }

        private static void Write(LogType type, LogComponents? component, string message)
        {
            if (message == null)
            {
                return;
            }
            var pin = DevicePin;
            var text = (string.IsNullOrEmpty(pin) ? string.Empty : "[" + pin + "] ")
                       + (component.HasValue ? "[" + component.Value + "] " : string.Empty)
                       + message;
            switch (type)
            {
                case LogType.Error:
                    Debug.LogError(text);
                    break;
                case LogType.Warning:
                    Debug.LogWarning(text);
                    break;
                default:
                    Debug.Log(text);
                    break;
            }
        }
    }
}
