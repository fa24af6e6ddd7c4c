/*
 * Bit flags that describe how a game is set up. Several can be combined, so Survival | Rentable
 * gives 6.
 */
using System;

namespace Planet.Enums.View.GameConfiguration
{
    [Flags]
    public enum GameConfigurationType
    {
        None = 0,
        Creative = 1,
        Survival = 2,
        Rentable = 4,
        Renewable = 8,
        Singleplayer = 16,
        OwnedRooms = 32
    }
}
