/*
 * Exposes the game configuration, the current server and the last played mode, and looks up modes
 * by id or by server id. ConfigurationObtained and ImagesUpdated events announce changes.
 * SetLastPlayedMode is the only setter in this interface.
 */
namespace Planet.Service.Configuration
{
    using System;
    using System.Collections.Generic;
    using Planet.Model.Network;
    using Planet.Model.View.GameConfiguration;

    public interface IConfigurationService
    {
        event Action ConfigurationObtained;
        event Action ImagesUpdated;

        GameConfiguration Configuration { get; }

        GameConfigurationMode LastPlayedMode { get; }

        GameConfigurationServer Server { get; }

        bool SkipMainMenu { get; }

        List<GameConfigurationMode> GetModesByServerId(int id);

        bool HasServer(int id);

        void SetLastPlayedMode(GameConfigurationMode gameConfigurationMode);

        GameConfigurationMode GetModeById(int id);
    }
}
