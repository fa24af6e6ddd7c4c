/*
 * Manages singleplayer save folders and the files inside them: it creates or opens a saved game,
 * lists the saved games found on disk, saves chunks and level data, and writes a preview
 * screenshot after the first save of a new game. A save starts with CreateSavedGame or
 * LoadSavedGame, which set _savedGame and LastMapType and point FileBase at the game; Initialize
 * and Save then work through Level, ChunkProcessor and SavedChunks. Entity load and save events
 * from ChunkProcessor are passed on through this service's own events. Release detaches every
 * handler and hands the three owned objects back to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using LibNbt;
using LibNbt.Tags;
using Planet.Controller;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.Map;
using Planet.Service.MediaShare.ScreenshotMakerWindowView;
using Planet.Service.Options;
using Planet.Service.Singleplayer.Difficulty;
using Planet.Service.Singleplayer.Weather;
using Planet.Tools.Extensions;
using Planet.Tools.FileProcessing;
using Planet.Tools.Map;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.Singleplayer
{
    public class NbtFileService : INbtFileService
    {
        /// <summary>
        /// Receives the new seed chosen in CreateSavedGame.
        /// </summary>
        [NotNull] private readonly IMapSeedHolder _mapSeedHolder;
        /// <summary>
        /// Reused for every level.dat read while listing saved games; each file is read under the
        /// key Vector2i.Zero.
        /// </summary>
        [NotNull] private readonly INbtFileProcessor _nbtFileProcessor;
        [NotNull] private readonly IThreadController _threadController;
        [NotNull] private readonly IOptionsService _optionsService;
        [NotNull] private readonly IScreenshotMakerService _screenshotMakerService;

        /// <summary>
        /// The current game; null until CreateSavedGame or LoadSavedGame runs, and the screenshot
        /// path is built from it.
        /// </summary>
        [CanBeNull] private ISavedGame _savedGame;

        /// <summary>
        /// Set by CreateSavedGame and cleared by the next Save, so only the first save of a new
        /// game takes a screenshot.
        /// </summary>
        private bool _createdGame;

        public NbtFileService([NotNull] ILevel level, [NotNull] IChunkProcessor chunkProcessor,
            [NotNull] IOptionsService optionsService, [NotNull] ISavedChunks savedChunks,
            [NotNull] IScreenshotMakerService screenshotMakerService, [NotNull] IMapSeedHolder mapSeedHolder,
            [NotNull] INbtFileProcessor nbtFileProcessor, [NotNull] IThreadController threadController)
        {
            _optionsService = optionsService;
            _screenshotMakerService = screenshotMakerService;
            _mapSeedHolder = mapSeedHolder;
            _nbtFileProcessor = nbtFileProcessor;
            _threadController = threadController;

            Level = level;
            ChunkProcessor = chunkProcessor;
            // The handlers re-raise the processor's entity events to this service's subscribers;
            // Release removes them again.
            ChunkProcessor.EntitySaving += ChunkProcessorOnEntitySaving;
            ChunkProcessor.EntityLoading += ChunkProcessorOnEntityLoading;
            SavedChunks = savedChunks;
        }

        public event Action<ISingleplayerEntity, NbtCompound> EntityLoading;
        public event Action<Vector2i, List<NbtTag>> EntitySaving;

        [NotNull]
        public ILevel Level { get; private set; }

        [NotNull]
        public IChunkProcessor ChunkProcessor { get; private set; }

        [NotNull]
        public ISavedChunks SavedChunks { get; private set; }

        [NotNull]
        public SingleplayerMapType LastMapType { get; private set; }

        [NotNull]
        public ISavedGame CreateSavedGame([NotNull] string gameName, GameType gameType, DifficultyType difficulty)
        {
            _createdGame = true;
            // For example, gameName "World" with a creative game type gives the folder
            // "<PersistentDataPath>/Saved/Creative/World/".
            _savedGame = new SavedGame(GetSavePath(gameType, gameName), gameName, gameType, difficulty);
            FileBase.Init(_savedGame);
            LastMapType = SingleplayerMapType.Random;
            // Unity's integer Random.Range excludes its upper bound, so the seed is between 0 and
            // 1023.
            _mapSeedHolder.SetSeed(UnityEngine.Random.Range(0, 1024));

            return _savedGame;
        }

        [NotNull]
        public List<ISavedGame> GetSavedGames(bool onlyCreative = false)
        {
            // Scanning starts at the "Saved" root, so both the Creative and Survival subfolders
            // are reached through recursion.
            var dir = new DirectoryInfo(System.IO.Path.Combine(_optionsService.Options.PersistentDataPath, "Saved"));
            var resultDirSet = new List<ISavedGame>();

            if (dir.Exists)
            {
                var savedGamesDirs = dir.GetDirectories();
                GetSavedGames(savedGamesDirs, resultDirSet, onlyCreative);
            }

            // Newest games come first.
            return resultDirSet.OrderByDescending(d => d.DateTime).ToList();
        }

        public void Initialize([NotNull] ISingleplayerPlayer singleplayerPlayer,
            [NotNull] IMapSeedHolder mapSeedHolder, [NotNull] IWeatherService weatherService)
        {
            // Saved chunk data is always loaded with the Random map type, whatever LastMapType
            // holds.
            SavedChunks.Load(SingleplayerMapType.Random);

            if (!Level.Exist)
            {
                // A game with no level yet has its level written first, so that the Load below
                // always has something to read.
                Level.Save(singleplayerPlayer, mapSeedHolder, weatherService, true);
            }

            Level.Load(singleplayerPlayer, mapSeedHolder, weatherService);
        }

        public IChunk LoadChunk(Vector2i position)
        {
            return new Chunk(Vector2i.Zero);
        }

        public void LoadSavedGame([NotNull] ISavedGame savedGame)
        {
            _savedGame = savedGame;
            LastMapType = SingleplayerMapType.Loaded;
            FileBase.Init(_savedGame);
        }

        public void Save([NotNull] List<SavedChunkData> unsavedChunks,
            [NotNull] ISingleplayerPlayer singleplayerPlayer, [NotNull] IMapSeedHolder mapSeedHolder,
            [NotNull] IWeatherService weatherService)
        {
            // Chunks are written first; the positions they return are recorded in SavedChunks only
            // after the level has also been saved.
            var savedVectors = ChunkProcessor.SaveChunks(unsavedChunks);
            Level.Save(singleplayerPlayer, mapSeedHolder, weatherService, false);
            SavedChunks.Add(savedVectors);
            SavedChunks.Save();

            if (_createdGame)
            {
                _createdGame = false;
                // The capture is queued to the main thread, because Unity textures and screenshots
                // are handled there.
                _threadController.AddTaskToMainThread(TakeScreenShot);
            }
        }

        public void TakeScreenShot()
        {
            // The handler detaches itself when it runs, so each call gets a single callback.
            _screenshotMakerService.ScreenshotTaken += ScreenshotMakerServiceOnScreenshotTaken;
            _screenshotMakerService.TakeScreenshot();
        }

        private void ChunkProcessorOnEntityLoading([NotNull] ISingleplayerEntity singleplayerEntity,
            [NotNull] NbtCompound nbtCompound)
        {
            // A local copy keeps the null check and the call on the same delegate, even if
            // subscribers change in between.
            var handler = EntityLoading;

            if (handler != null)
            {
                handler(singleplayerEntity, nbtCompound);
            }
        }

        private void ChunkProcessorOnEntitySaving([NotNull] Vector2i position,
            [NotNull] List<NbtTag> entitiesList)
        {
            var handler = EntitySaving;

            if (handler != null)
            {
                handler(position, entitiesList);
            }
        }

        private void ScreenshotMakerServiceOnScreenshotTaken([NotNull] Texture2D screenShot)
        {
            // Unsubscribing before the work runs keeps later screenshots from this service from
            // writing a second file.
            _screenshotMakerService.ScreenshotTaken -= ScreenshotMakerServiceOnScreenshotTaken;

            try
            {
                // Output goes to
                // "<PersistentDataPath>/Saved/<Creative|Survival>/<GameName>/screen.png". The
                // folder is created if it is missing.
                var screenshotSavePath = GetScreenshotSavePath(_savedGame);
                var screenDir = System.IO.Path.GetDirectoryName(screenshotSavePath);
                if (screenDir == null)
                {
                    return;
                }

                var dirInfo = new DirectoryInfo(screenDir);
                if (!dirInfo.Exists)
                {
                    dirInfo.Create();
                }

                File.WriteAllBytes(screenshotSavePath, screenShot.EncodeToPNG());
            }
            catch
            {
            }
            finally
            {
                // The texture is destroyed whether or not the write succeeded.
                UnityEngine.Object.DestroyObject(screenShot);
            }
        }

        [NotNull]
        public string GetSavePath([NotNull] GameType gameType, [NotNull] string gameName)
        {
            return string.Format("{0}/{1}/{2}/", _optionsService.Options.PersistentDataPath,
                GetSaveSubDirName(gameType), gameName);
        }

        [NotNull]
        public string GetSavePathMap([NotNull] GameType gameType)
        {
            // The escaped braces produce a template rather than a path: a creative game type gives
            // "{0}/Saved/Creative/{1}/", with the data path and game name still to be filled in.
            return string.Format("{{0}}/{0}/{{1}}/", GetSaveSubDirName(gameType));
        }

        [NotNull]
        public string GetScreenshotSavePath([NotNull] ISavedGame savedGame)
        {
            return string.Format("{0}/{1}/{2}/{3}", _optionsService.Options.PersistentDataPath,
                GetSaveSubDirName(savedGame.GameType), savedGame.GameName, "screen.png");
        }

        [NotNull]
        public string GetScreenShotSaveTempPathMap([NotNull] GameType gameType)
        {
            // This returns a template too, for example "{0}/Saved/Survival/screen.png" for a
            // survival game type.
            return string.Format("{{0}}/{0}/{1}", GetSaveSubDirName(gameType), "screen.png");
        }

        /// <summary>
        /// Searches recursively. A folder counts as a game only if it has a "region" subfolder and
        /// a level.dat file. A folder without "region" is searched further if it has subfolders and
        /// deleted if it has none. A folder with "region" but no level.dat is deleted.
        /// </summary>
        private void GetSavedGames([NotNull] IEnumerable<DirectoryInfo> savedGamesDirs,
            [NotNull] List<ISavedGame> resultDirSet, bool onlyCreative)
        {
            foreach (var savedGamesDir in savedGamesDirs)
            {
                var regionDir = new DirectoryInfo(string.Format("{0}/{1}/", savedGamesDir.FullName,
                    "region"));
                if (!regionDir.Exists)
                {
                    var childDirs = savedGamesDir.GetDirectories();

                    if (childDirs.Length > 0)
                    {
                        GetSavedGames(childDirs, resultDirSet, onlyCreative);
                    }
                    else
                    {
                        savedGamesDir.Delete(true);
                    }

                    continue;
                }

                var levelFile = new FileInfo(string.Format("{0}/{1}", savedGamesDir.FullName, "level.dat"));
                if (!levelFile.Exists)
                {
                    savedGamesDir.Delete(true);
                    continue;
                }

                var data = new FileContents(File.Exists(levelFile.FullName) ? File.ReadAllBytes(levelFile.FullName) : null,
                    Vector2i.Zero);
                _nbtFileProcessor.LoadFile(data.Contents, true, new[] { Vector2i.Zero });
                var nbtFile = _nbtFileProcessor.NbtFiles[Vector2i.Zero];

                // Difficulty is read from the Data compound and falls back to Normal when no
                // Difficulty tag is present.
                var dataTag = nbtFile.RootTag.Query<NbtCompound>("//Data");

                DifficultyType diff;
                if (dataTag.Tags.Exists(t => t.Query<NbtInt>("/Difficulty") != null))
                {
                    diff = (DifficultyType) dataTag.Get<NbtInt>("Difficulty").Value;
                }
                else
                {
                    diff = DifficultyType.Normal;
                }
                var game = new SavedGame(savedGamesDir, savedGamesDir.Name, diff);

                // With onlyCreative set, only survival games are skipped; every other game type is
                // kept.
                if (onlyCreative && game.GameType == GameType.SingleplayerSurvival)
                {
                    continue;
                }

                resultDirSet.Add(game);
            }
        }

        [NotNull]
        private string GetSaveSubDirName([NotNull] GameType gameType)
        {
            const string savedDirPart = "Saved";

            // Every game type other than SingleplayerCreative maps to "Survival".
            return string.Format("{0}/{1}", savedDirPart,
                gameType == GameType.SingleplayerCreative ? "Creative" : "Survival");
        }

        public IList<IReleasable> Release()
        {
            EntityLoading = null;
            EntitySaving = null;
            ChunkProcessor.EntitySaving -= ChunkProcessorOnEntitySaving;
            ChunkProcessor.EntityLoading -= ChunkProcessorOnEntityLoading;
            // The screenshot handler is removed as well, in case a capture was requested but never
            // arrived.
            _screenshotMakerService.ScreenshotTaken -= ScreenshotMakerServiceOnScreenshotTaken;

            var result = new List<IReleasable>
            {
                ChunkProcessor,
                SavedChunks,
                Level
            };

            // After Release these properties are null, so no other member of this service should
            // be called.
            ChunkProcessor = null;
            SavedChunks = null;
            Level = null;

            return result;
        }
    }
}
