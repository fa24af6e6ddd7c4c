/*
 * Bit flags for game menu buttons, so several buttons combine into one value; for example, Back |
 * Quit is 17.
 */
using System;

namespace Planet.Enums.View
{
    [Flags]
    public enum GameMenuButtonType
    {
        Back = 1,
        Map = 2,
        PlayerList = 4,
        Options = 8,
        Quit = 16,
        Respawn = 32,
        RentChunk = 64,
        ChunkList = 128
    }
}
