namespace Planet.Tools
{
    /// <summary>
    /// Span of the day from Start (included) to End (excluded). A looping period whose end comes
    /// before its start runs over midnight.
    /// </summary>
    public class TimeDatePeriod
    {
        private const int SecondsPerDay = 24 * 3600;

        private readonly TimeDate _start;
        private readonly TimeDate _end;
        private readonly bool _loop;

        public TimeDatePeriod(TimeDate start, TimeDate end, bool Loop)
        {
            _start = start;
            _end = end;
            _loop = Loop;
        }

        public bool Contains(TimeDate time)
        {
            int start = _start.SecondsOfDay;
            int end = _end.SecondsOfDay;
            int t = time.SecondsOfDay;
            if (_loop && end < start)
                return t >= start || t < end;
            return t >= start && t < end;
        }

        /// <summary>
        /// How far the time is into the period: 0 at Start, 1 at End, clamped to that range.
        /// </summary>
        public float InverseLerp(TimeDate time)
        {
            int length = Elapsed(_end.SecondsOfDay);
            if (length == 0)
                return 0;
            int passed = Elapsed(time.SecondsOfDay);
            if (passed <= 0)
                return 0;
            if (passed >= length)
                return 1;
            return (float) passed / length;
        }

        private int Elapsed(int secondsOfDay)
        {
            int passed = secondsOfDay - _start.SecondsOfDay;
            if (_loop && passed < 0)
                passed += SecondsPerDay;
            return passed;
        }
    }
}
