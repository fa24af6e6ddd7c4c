/*
 * Internal helper that is true when a MiscStatsType value and flag share a set bit, so a zero flag
 * never matches.
 */
namespace Planet.Enums.View
{
    internal static class MiscStatsTypeExtensions
    {
        #region Methods

        public static bool HasFlag(this MiscStatsType value, MiscStatsType flag)
        {
            return (value & flag) != 0;
        }

        #endregion
    }
}
