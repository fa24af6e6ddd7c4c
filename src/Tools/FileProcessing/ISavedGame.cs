/*
 * Describes one saved game on disk: its directory, level file, saved chunks file, region
 * directory, screenshot, date, type and difficulty. GameName is the only settable property, and
 * Init and Delete act on the save.
 */
using Planet.Enums;
using Planet.Service.Singleplayer.Difficulty;
using System;
using System.IO;

namespace Planet.Tools.FileProcessing
{
    public interface ISavedGame
    {
        void Init();

        bool Exists { get; }

        FileInfo LevelFile { get; }

        FileInfo SavedChunks { get; }

        DirectoryInfo Path { get; }

        String GameName { get; set;}

        DirectoryInfo RegionDirectory { get; }

        DateTime DateTime { get; }

        GameType GameType { get; }

        FileInfo Screenshot { get; }

        DifficultyType Difficulty { get; }

        void Delete();
    }
}
