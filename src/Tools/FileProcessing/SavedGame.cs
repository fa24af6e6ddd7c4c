/*
 * Describes one save folder. It derives the region directory, level.dat, saved.chk and screen.png
 * paths beneath that folder. It also reads the game type from the parent folder's name and the
 * save time from level.dat's last write time. Init recomputes all of these and runs from the
 * constructor and again after Delete. Equality and hashing both use the folder's path string, so
 * two instances for the same path string are equal.
 */
using System;
using System.IO;

using Planet.Enums;
using Planet.Service.Singleplayer.Difficulty;

namespace Planet.Tools.FileProcessing
{
    public class SavedGame : ISavedGame
    {
        private readonly DirectoryInfo _path;

        /// <summary>
        /// Set only when level.dat exists. Otherwise it keeps its earlier value, which is default
        /// on a fresh instance.
        /// </summary>
        public DateTime DateTime { get; private set; }

        public DifficultyType Difficulty { get; private set; }

        public bool Exists
        {
            get { return Path.Exists; }
        }

        public string GameName { get; set; }

        public GameType GameType { get; private set; }

        public FileInfo LevelFile { get; private set; }

        public DirectoryInfo Path
        {
            get { return _path; }
        }

        public DirectoryInfo RegionDirectory { get; private set; }

        public FileInfo SavedChunks { get; private set; }

        public FileInfo Screenshot { get; private set; }


        /// <summary>
        /// Runs the other constructor, including its Init, before its own body.
        /// </summary>
        public SavedGame(string path, string gameName, GameType gameType, DifficultyType gameDifficulty) :
            this(new DirectoryInfo(path), gameName, gameDifficulty)
        {
            // Assigned after the chained Init, so the given type replaces whatever Init read from
            // the parent folder name.
            GameType = gameType;
        }

        public SavedGame(DirectoryInfo path, string gameName, DifficultyType gameDifficulty)
        {
            Difficulty = gameDifficulty;
            _path = path;
            GameName = gameName;
            Init();
        }


        public void Delete()
        {
            // Deletes the folder recursively, then re-derives the paths; GameType and DateTime are
            // left unchanged once the folder is gone.
            Path.Delete(true);
            Init();
        }

        public void Init()
        {
            // The paths are built from Path.ToString(), the same string that ToString, Equals and
            // GetHashCode use.
            RegionDirectory = new DirectoryInfo(System.IO.Path.Combine(Path.ToString(), "region"));
            LevelFile = new FileInfo(System.IO.Path.Combine(Path.ToString(), "level.dat"));
            SavedChunks = new FileInfo(System.IO.Path.Combine(Path.ToString(), "saved.chk"));
            Screenshot = new FileInfo(System.IO.Path.Combine(Path.ToString(), "screen.png"));

            // Game type comes from the parent folder name: only "Creative" gives SingleplayerCreative,
            // any other name gives SingleplayerSurvival. This overrides the type given to the
            // constructor when the folder exists.
            if (Path.Exists && Path.Parent != null)
            {
                GameType = Path.Parent.Name == "Creative" ? GameType.SingleplayerCreative : GameType.SingleplayerSurvival;
            }

            if (LevelFile.Exists)
            {
                DateTime = LevelFile.LastWriteTime;
            }
        }

        /// <summary>
        /// A folder counts as valid only when both region and level.dat exist; saved.chk and
        /// screen.png are not required.
        /// </summary>
        public static bool CheckIsCorrect(DirectoryInfo directoryInfo)
        {
            var levelFile = new FileInfo(System.IO.Path.Combine(directoryInfo.ToString(), "level.dat"));
            var regionDirectory = new DirectoryInfo(System.IO.Path.Combine(directoryInfo.ToString(), "region"));

            return regionDirectory.Exists && levelFile.Exists;
        }


        /// <summary>
        /// A subclass instance never equals a SavedGame, because the runtime types must match
        /// before the paths are compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((SavedGame)obj);
        }

        public override int GetHashCode()
        {
            // Hashes the path string, the same value that Equals compares.
            return Path != null ? Path.ToString().GetHashCode() : 0;
        }

        public override string ToString()
        {
            return Path.ToString();
        }
        /// <summary>
        /// An exact, case-sensitive string comparison, so "saves/a" and "saves/a/" are not equal.
        /// </summary>
        protected bool Equals(SavedGame other)
        {
            return Equals(Path.ToString(), other.Path.ToString());
        }
    }
}
