/*
 * Saves and loads level data using the player, the map seed holder and the weather service; Save
 * also takes a resetTime flag. Exist, BuildVersion and GeneratorVersion describe the stored level.
 */
using LibNbt;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.Map;
using Planet.Service.Singleplayer.Weather;
using Planet.Tools.Map;
using Uniject.Interface;

namespace Planet.Tools.FileProcessing
{
    public interface ILevel : IReleasable
    {
        void Save(ISingleplayerPlayer singleplayerPlayer, IMapSeedHolder mapSeedHolder, IWeatherService weatherService, bool resetTime);

        void Load(ISingleplayerPlayer singleplayerPlayer, IMapSeedHolder mapSeedHolder, IWeatherService weatherService);

        string BuildVersion { get; }

        bool Exist { get; }

        string GeneratorVersion { get; }
    }
}
