/*
 * Bit flags for extra stats. Apart from None, the only member is BattleMode, with value 1.
 */
using System;

namespace Planet.Enums.View
{
    [Flags]
    public enum MiscStatsType
    {
        None = 0,
        BattleMode = 1
    }
}
