/*
 * Holds shared game settings objects: coordinate offsets, protocol settings and time control.
 * Initialize sets the game mode, while protocol settings arrive separately and raise
 * ProtocolSettingsInitialized.
 */
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Options;
using Planet.Service.Map;
using Planet.Scripts.Controller;
using protocol;
using System;
using UnityEngine;

namespace Planet.Service.Tools
{
    public interface IToolsService
    {
        event Action ProtocolSettingsInitialized;

        ICoordinatesOffsetService CoordinatesOffsetService { get; }

        /// <summary>
        /// Nullable, so callers must handle a missing game mode.
        /// </summary>
        GameMode? GameMode { get; }

        ISetupProtocolSettings SetupProtocolSettings { get; }
        
        ITimeControllerManager TimeController { get; }
        
        void Initialize(GameMode gameMode);

        /// <summary>
        /// forceMultiplayer defaults to false.
        /// </summary>
        void InitializeProtocolSettings(pProtocolSettings protocolSettings, bool forceMultiplayer = false);
        
        void UpdateRoom(pRoom room);
    }
}
