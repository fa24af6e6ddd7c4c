/*
 * Reads and writes the level file of the static saved game as NBT, so FileBase.Init must run
 * first. Both Load and Save go through the shared NBT file processor and use the file it holds
 * under the key Vector2i.Zero. Load pulls the player compound and the Data values into the
 * difficulty service, the time controller, the seed holder and the weather service. Save writes
 * the player and then sets each Data field, updating the field when it exists and appending it
 * otherwise. It then writes the file compressed to the level path.
 */
using System.Collections.Generic;

using LibNbt;
using LibNbt.Tags;

using Planet.Enums;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.Map;
using Planet.Service.Singleplayer.Difficulty;
using Planet.Service.Singleplayer.Weather;
using Planet.Service.Tools;
using Planet.Tools.Map;

using Uniject.Interface;

namespace Planet.Tools.FileProcessing
{
    public class Level : FileBase, ILevel, IReleasable
    {
        private readonly IGameDifficulty _gameDifficulty;
        private readonly IToolsService _toolsService;
        private readonly INbtFileProcessor _nbtFileProcessor;

        /// <summary>
        /// Kept from the last Load; Save builds its file through the processor instead of from this
        /// field.
        /// </summary>
        private FileContents _fileContents;

        public string BuildVersion { get; private set; }

        public bool Exist
        {
            // Checked on disk at each read, so it follows the level file's current state.
            get { return SavedGame.LevelFile.Exists; }
        }

        public string GeneratorVersion { get; private set; }


        public Level(IToolsService toolsService, INbtFileProcessor nbtFileProcessor, IGameDifficulty gameDifficulty)
        {
            _toolsService = toolsService;
            _nbtFileProcessor = nbtFileProcessor;
            _gameDifficulty = gameDifficulty;
        }


        public void Load(ISingleplayerPlayer singleplayerPlayer, IMapSeedHolder mapSeedHolder, IWeatherService weatherService)
        {
            SLogger.Log(SLogger.LogComponents.IO, () => "Start load level");
            // If level.dat is missing, Contents is null and is passed to the processor as it is.
            _fileContents = LoadFile(SavedGame.LevelFile.FullName);
            _nbtFileProcessor.LoadFile(_fileContents.Contents, true, Vector2i.Zero);
            NbtFile file = _nbtFileProcessor.NbtFiles[Vector2i.Zero];
            NbtCompound rootTag = file.RootTag;
            // The player compound is looked up first but handed to LoadEntity only after the world
            // values are applied.
            var player = rootTag.Query<NbtCompound>("//Data/Player");
            var data = file.RootTag.Query<NbtCompound>("//Data");

            BuildVersion = data.Get<NbtString>("BuildVersion").Value;
            // Absent GeneratorVersion falls back to "v1", the same value Save always writes.
            GeneratorVersion = file.Contains<NbtString>("//Data/GeneratorVersion") ? data.Get<NbtString>("GeneratorVersion").Value : "v1";
            // Difficulty is optional: if no child of Data answers the query, the type falls back
            // to Normal. The int is cast to the enum without any range check.
            if (data.Tags.Exists(t => t.Query<NbtInt>("/Difficulty") != null))
            {
                _gameDifficulty.SetCurrentDifficultyType((DifficultyType)data.Get<NbtInt>("Difficulty").Value);
            }
            else
            {
                _gameDifficulty.SetCurrentDifficultyType(DifficultyType.Normal);
            }
            // Time and RandomSeed are read unconditionally, unlike GeneratorVersion and
            // Difficulty.
            _toolsService.TimeController.Init(data.Get<NbtLong>("Time").Value);
            mapSeedHolder.SetSeed(data.Get<NbtInt>("RandomSeed").Value);

            // The weather service reads its own fields from the Data compound.
            weatherService.Load(data);

            singleplayerPlayer.LoadEntity(player);
            SLogger.Log(SLogger.LogComponents.IO, () => "Finish load level");
        }

        public void Save(ISingleplayerPlayer singleplayerPlayer, IMapSeedHolder mapSeedHolder, IWeatherService weatherService, bool resetTime)
        {
            SLogger.Log(SLogger.LogComponents.IO, () => "Start save level");

            // Save starts from CreateFile's result rather than the loaded file, then fetches that
            // file back under Vector2i.Zero.
            _nbtFileProcessor.CreateFile(default(Vector2i));
            NbtFile file = _nbtFileProcessor.NbtFiles[Vector2i.Zero];
            NbtCompound rootTag = file.RootTag;

            // When Data/Player is missing, a new Data compound holding an empty Player compound is
            // appended to the root.
            if (!rootTag.Contains<NbtCompound>("//Data/Player"))
            {
                rootTag.Tags.Add(new NbtCompound("Data", new List<NbtTag> { new NbtCompound("Player", new List<NbtTag>()) }));
            }

            NbtCompound player = rootTag.Query<NbtCompound>("//Data/Player");
            // Clearing first keeps tags from an earlier write from sitting beside the fresh player
            // tags.
            player.Tags.Clear();
            singleplayerPlayer.WriteEntity(player);

            // The stored build version is the client version with an "_u" suffix, for example
            // "1.2" becomes "1.2_u".
            string buildVersion = Constants.ClientVersion + "_u";
            // With resetTime set, Time is written as 0 instead of the controller's current ticks.
            if (file.Contains<NbtLong>("//Data/Time"))
            {
                file.Query<NbtLong>("//Data/Time").Value = resetTime ? 0 : _toolsService.TimeController.Ticks;
            }
            else
            {
                file.Query<NbtCompound>("//Data").Tags.Add(new NbtLong("Time", resetTime ? 0 : _toolsService.TimeController.Ticks));
            }
            // Weather writes its own fields into the file before the remaining Data fields are
            // set.
            weatherService.Save(file);
            if (file.Contains<NbtString>("//Data/BuildVersion"))
            {
                file.Query<NbtString>("//Data/BuildVersion").Value = buildVersion;
            }
            else
            {
                file.Query<NbtCompound>("//Data").Tags.Add(new NbtString("BuildVersion", buildVersion));
            }
            if (file.Contains<NbtInt>("//Data/Difficulty"))
            {
                file.Query<NbtInt>("//Data/Difficulty").Value = (int)_gameDifficulty.CurrentDifficulty;
            }
            else
            {
                file.Query<NbtCompound>("//Data").Tags.Add(new NbtInt("Difficulty", (int)_gameDifficulty.CurrentDifficulty));
            }
            if (file.Contains<NbtString>("//Data/GeneratorVersion"))
            {
                file.Query<NbtString>("//Data/GeneratorVersion").Value = "v1";
            }
            else
            {
                file.Query<NbtCompound>("//Data").Tags.Add(new NbtString("GeneratorVersion", "v1"));
            }
            if (file.Contains<NbtInt>("//Data/RandomSeed"))
            {
                file.Query<NbtInt>("//Data/RandomSeed").Value = mapSeedHolder.Seed;
            }
            else
            {
                file.Query<NbtCompound>("//Data").Tags.Add(new NbtInt("RandomSeed", mapSeedHolder.Seed));
            }
            // The file is written compressed to the level path that Load reads back.
            _nbtFileProcessor.SaveCompressedFile(SavedGame.LevelFile.FullName);
            SLogger.Log(SLogger.LogComponents.IO, () => "Finish save level");
        }

        #region Implementation of IReleasable

        /// <summary>
        /// Returns null rather than a list, so there are no releasable children.
        /// </summary>
        public IList<IReleasable> Release()
        {
            return null;
        }

        #endregion
    }
}
