namespace Planet.Tools
{
    /// <summary>
    /// Time of day on the game clock. A day is 24000 ticks and tick 0 is 06:00, so tick 6000 is
    /// noon and tick 18000 is midnight.
    /// </summary>
    public struct TimeDate
    {
        private const int TicksPerDay = 24000;
        private const int SecondsPerDay = 24 * 3600;
        private const int DayStartSeconds = 6 * 3600;

        private readonly int _secondsOfDay;

        public TimeDate(uint ticks)
        {
            long seconds = (long) (ticks % TicksPerDay) * SecondsPerDay / TicksPerDay;
            _secondsOfDay = (int) ((seconds + DayStartSeconds) % SecondsPerDay);
        }

        public TimeDate(int hours, int minutes, int seconds)
        {
            int total = (hours * 3600 + minutes * 60 + seconds) % SecondsPerDay;
            _secondsOfDay = total < 0 ? total + SecondsPerDay : total;
        }

        /// <summary>
        /// Seconds since midnight.
        /// </summary>
        internal int SecondsOfDay
        {
            get { return _secondsOfDay; }
        }

        /// <summary>
        /// Part of the day since midnight, from 0 to 1: 06:00 is 0.25.
        /// </summary>
        public float Normalized
        {
            get { return (float) _secondsOfDay / SecondsPerDay; }
        }

        /// <summary>
        /// Day ticks of this time, counted from 06:00.
        /// </summary>
        public uint Ticks
        {
            get
            {
                int seconds = (_secondsOfDay - DayStartSeconds + SecondsPerDay) % SecondsPerDay;
                return (uint) ((long) seconds * TicksPerDay / SecondsPerDay);
            }
        }
    }
}
