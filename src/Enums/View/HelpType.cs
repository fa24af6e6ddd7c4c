/*
 * Bit flags for the help menu's entries, so any set of entries is a single value. None is 0 and
 * means no entry, and Wiki | Forum is 3.
 */
using System;

namespace Planet.Enums.View
{
    [Flags]
    public enum HelpType
    {
        None = 0,
        Wiki = 1,
        Forum = 2,
        Videos = 4,
        WebSite = 8,
        Updates = 16,
        Facebook = 32,
        Twitter = 64,
        Support = 128,
        Everyplay = 256,
        ReportProblem = 512,
        RateUs = 1024,
        More = 2048
    }
}
