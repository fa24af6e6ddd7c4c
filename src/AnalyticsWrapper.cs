using System.Collections.Generic;
using Planet.Tools;

namespace Planet
{
    /// <summary>
    /// The game's door to its analytics service: a session, and events with or without
    /// parameters. Events are accepted and dropped; with logging on they show in the game's log.
    /// </summary>
    public static class AnalyticsWrapper
    {
        public static void StartSession()
        {
            SLogger.Log(SLogger.LogComponents.Events, () => "Analytics session started (not sent)");
        }

        public static void LogEvent(string eventName)
        {
            SLogger.Log(SLogger.LogComponents.Events, () => "Analytics event (not sent): " + eventName);
        }

        public static void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
        {
            SLogger.Log(SLogger.LogComponents.Events, () => string.Format("Analytics event (not sent): {0} [{1}]",
                eventName, string.Join(", ", FormatParameters(parameters))));
        }

        /// <summary>
        /// An event with a single parameter.
        /// </summary>
        public static void LogEventWithParameters(string eventName, string parameterName, object parameterValue)
        {
            LogEventWithParameters(eventName,
                new Dictionary<string, string> {{parameterName, parameterValue == null ? null : parameterValue.ToString()}});
        }

        private static IEnumerable<string> FormatParameters(Dictionary<string, string> parameters)
        {
            foreach (KeyValuePair<string, string> parameter in parameters)
            {
                yield return parameter.Key + "=" + parameter.Value;
            }
        }
    }
}
