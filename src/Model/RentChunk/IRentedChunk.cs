/*
 * Describes one rented chunk by its settable position, remaining time, expiry flag, title, daily
 * price and bonus flag.
 */
using System;
using Planet.Tools.Map;

namespace Planet.Model.RentChunk
{
    public interface IRentedChunk
    {
        /// <summary>
        /// Carries the chunk itself plus a boolean, so one handler can serve many chunks.
        /// </summary>
        event Action<IRentedChunk, bool> Expiring;

        Vector2i Position { get; set; }
        TimeSpan TimeLeft { get; }
        bool IsExpired { get; }
        string Title { get; }
        long DailyRentPrice { get; }
        bool IsBonusChunk { get; }
    }
}
