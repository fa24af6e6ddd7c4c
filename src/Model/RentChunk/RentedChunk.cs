/*
 * Models one rented chunk whose remaining time counts down from the moment it is constructed.
 * TimeLeft is recomputed on each read from the construction time and the millisecond figure passed
 * in. The constructor arms up to two one-shot System.Timers timers that raise Expiring: a warning
 * with false and the end of rent with true. Their Elapsed handlers run on thread-pool threads, so
 * subscribers may be called from a thread other than the one that built the object.
 */
using System;
using System.Timers;
using Planet.Tools.Map;

namespace Planet.Model.RentChunk
{
    /// <summary>
    /// Моделька арендованного чанка
    /// </summary>
    public class RentedChunk : IRentedChunk
    {
        #region IRentedChunk

        /// <summary>
        /// The second argument is true when the rent has run out and false for the early warning.
        /// </summary>
        public event Action<IRentedChunk, bool> Expiring;

        /// <summary>
        /// Позиция чанка
        /// </summary>
        public Vector2i Position { get; set; }

        /// <summary>
        /// Сколько времени осталось до истечения аренды
        /// </summary>
        public TimeSpan TimeLeft
        {
            // The time elapsed since construction is negative here, so adding the original amount
            // gives the remainder; that amount is truncated to whole seconds. For example, 90500
            // ms passed in becomes 90 s, and 30 s later this reads about 60 s.
            get { return (_eventReceivedDateTime - DateTime.Now).Add(new TimeSpan(0, 0, (int)(_timeLeft / 1000))); }
        }

        /// <summary>
        /// Истекло ли время аренды
        /// </summary>
        public bool IsExpired
        {
            // Zero counts as expired, matching the TimeLeft <= Zero test in
            // RentChunkModel.HasExpiredChunks.
            get { return TimeLeft.TotalSeconds <= 0; }
        }
        /// <summary>
        /// Название чанка
        /// </summary>
        public string Title
        {
            // A null or empty title falls back to the coordinates; for example, X 3 and Z -2 give
            // "3:-2".
            get { return string.IsNullOrEmpty(_title) ? string.Format("{0}:{1}", Position.X, Position.Z) : _title; }
        }

        /// <summary>
        /// Суточная стоимость аренды
        /// </summary>
        public long DailyRentPrice
        {
            get { return _dailyRentPrice; }
        }
        /// <summary>
        /// Бонусный чанк
        /// </summary>
        public bool IsBonusChunk
        {
            get { return _isBonusChunk; }
        }
        #endregion

        #region Private

        private readonly DateTime _eventReceivedDateTime;
        /// <summary>
        /// This is the remaining rent in milliseconds as given to the constructor. It never
        /// changes, and TimeLeft subtracts the elapsed time from it.
        /// </summary>
        private readonly long _timeLeft;
        private readonly string _title;
        private readonly long _dailyRentPrice;
        private readonly bool _isBonusChunk;

        private void ExpiredTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            OnExpiring(true);
        }

        private void ExpiringTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            OnExpiring(false);
        }

        private void OnExpiring(bool expired)
        {
            if (Expiring != null)
            {
                Expiring(this, expired);
            }
        }

        #endregion

        public RentedChunk(Vector2i position, long timeLeft, long dailyRentPrice, string title, bool isBonusChunk)
        {
            Position = position;
            _eventReceivedDateTime = DateTime.Now;
            _timeLeft = timeLeft;
            _title = title;
            _dailyRentPrice = dailyRentPrice;
            _isBonusChunk = isBonusChunk;
            Expiring = null;

            // Timers are armed only for a positive value below int.MaxValue. Otherwise TimeLeft
            // and IsExpired still work, but no timer raises Expiring.
            if (timeLeft > 0 && timeLeft < int.MaxValue)
            {
                const int notifyMilliseconds = 120000; // 2 минуты до оповещения (ждём 2 минуты отправления запроса, чтобы усточнить, не сброшено ли время выдачи у чанка)

                // This timer fires once, after the full remaining time, to report expiry with
                // true.
                var t = new Timer(timeLeft) { AutoReset = false };
                t.Elapsed += ExpiredTimerOnElapsed;
                t.Start();

                // Picks the warning delay. With 90 minutes left (5400000 ms), the warning comes
                // after 30 minutes, one hour before the end. With 10 minutes left, it comes after
                // 2 minutes.
                if (timeLeft > 3600000) // остался час до истечения
                {
                    timeLeft -= 3600000;
                }
                else if (timeLeft > notifyMilliseconds) // меньше часа до истечения, оповещаем через 2 минуты
                {
                    timeLeft = notifyMilliseconds;
                }
                else
                {
                    // With two minutes or less left, OnExpiring(false) is called right away and no
                    // warning timer is created.
                    OnExpiring(false);
                    return;
                }

                t = new Timer(timeLeft) { AutoReset = false };
                t.Elapsed += ExpiringTimerOnElapsed;
                t.Start();
            }
        }
    }
}
