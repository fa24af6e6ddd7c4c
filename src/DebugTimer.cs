using System.Diagnostics;
using Planet.Tools;

namespace Planet
{
    /// <summary>
    /// Times the stages of start-up: each stage's start is logged with the time since the
    /// previous one began.
    /// </summary>
    public static class DebugTimer
    {
        private static readonly Stopwatch Stopwatch = Stopwatch.StartNew();

        private static string _stage;

        public static void Start(string stage)
        {
            long elapsed = Stopwatch.ElapsedMilliseconds;
            string previous = _stage;
            SLogger.Log(() => previous == null
                ? string.Format("{0} started at {1} ms", stage, elapsed)
                : string.Format("{0} started, {1} took {2} ms", stage, previous, elapsed));
            _stage = stage;
            Stopwatch.Restart();
        }
    }
}
