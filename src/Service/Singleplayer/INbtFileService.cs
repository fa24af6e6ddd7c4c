/*
 * Declares the save-file service for single-player games. It loads chunks by position and saves
 * unsaved chunk data together with player, seed and weather state. It lists, creates and loads
 * saved games, and takes screenshots. Entities are persisted through two events: EntitySaving
 * carries a chunk position and an NbtTag list, and EntityLoading carries an entity and its
 * NbtCompound.
 */
using Planet.Tools.FileProcessing;
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.Map;
using Planet.Service.Singleplayer.Difficulty;
using Planet.Service.Singleplayer.Weather;
using Planet.Tools.Map;
using Uniject.Interface;
using LibNbt.Tags;

namespace Planet.Service.Singleplayer
{
    public interface INbtFileService : IReleasable
    {
        event Action<Vector2i, List<NbtTag>> EntitySaving;

        event Action<ISingleplayerEntity, NbtCompound> EntityLoading;

        IChunk LoadChunk(Vector2i position);
        
        void Save(List<SavedChunkData> unsavedChunks, ISingleplayerPlayer singleplayerPlayer, IMapSeedHolder mapSeedHolder, IWeatherService weatherService);

        /// <summary>
        /// onlyCreative defaults to false when omitted.
        /// </summary>
        List<ISavedGame> GetSavedGames(bool onlyCreative = false);

        /// <summary>
        /// Receives the same player, seed holder and weather service that Save takes besides the
        /// chunk list.
        /// </summary>
        void Initialize(ISingleplayerPlayer singleplayerPlayer, IMapSeedHolder mapSeedHolder, IWeatherService weatherService);

        IChunkProcessor ChunkProcessor { get; }

        ISavedChunks SavedChunks { get; }

        SingleplayerMapType LastMapType { get; }

        ISavedGame CreateSavedGame(string gameName, GameType gameType, DifficultyType difficulty);

        void LoadSavedGame(ISavedGame savedGame);

        void TakeScreenShot();
    }
}
