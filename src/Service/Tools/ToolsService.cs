using System;
using Planet.Enums;
using Planet.Model.Options;
using Planet.Scripts.Controller;
using Planet.Service.Map;
using Planet.Service.Network;
using protocol;
using Ninject;
using Uniject;

namespace Planet.Service.Tools
{
    /// <summary>
    /// Keeps the services that differ between singleplayer and multiplayer, chosen by name from
    /// the game mode. The protocol settings are one object both updaters write to; the settings a
    /// server sends are always applied by the multiplayer updater.
    /// </summary>
    public class ToolsService : IToolsService
    {
        private readonly IInitializableSetupProtocolSettings _setupProtocolSettings;
        private readonly IGenericFactory<ICoordinatesOffsetService> _coordinatesOffsetServiceFactory;
        private readonly IGenericFactory<ISetupProtocolSettingsUpdater> _setupProtocolSettingsUpdaterFactory;

        public ToolsService(IInitializableSetupProtocolSettings setupProtocolSettings,
            IGenericFactory<ICoordinatesOffsetService> coordinatesOffsetServiceFactory,
            IGenericFactory<ISetupProtocolSettingsUpdater> setupProtocolSettingsUpdaterFactory,
            ITimeControllerManager timeController)
        {
            _setupProtocolSettings = setupProtocolSettings;
            _coordinatesOffsetServiceFactory = coordinatesOffsetServiceFactory;
            _setupProtocolSettingsUpdaterFactory = setupProtocolSettingsUpdaterFactory;
            TimeController = timeController;
        }

        /// <summary>
        /// Injected after construction: the event service itself needs this service in its constructor.
        /// </summary>
        [Inject]
        public IProcessEventService ProcessEventService
        {
            set { value.SetupProtocolSucceeded += ProcessEventServiceOnSetupProtocolSucceeded; }
        }

        public event Action ProtocolSettingsInitialized;

        public ICoordinatesOffsetService CoordinatesOffsetService { get; private set; }

        public GameMode? GameMode { get; private set; }

        public ISetupProtocolSettings SetupProtocolSettings
        {
            get { return _setupProtocolSettings; }
        }

        public ITimeControllerManager TimeController { get; private set; }

        /// <summary>
        /// The time controller is made anew for the mode, so ticks of the mode left behind stop.
        /// </summary>
        public void Initialize(GameMode gameMode)
        {
            GameMode = gameMode;
            CoordinatesOffsetService = _coordinatesOffsetServiceFactory.Create(gameMode.ToString());
            TimeController.CreateTimeController(gameMode);
        }

        public void InitializeProtocolSettings(pProtocolSettings protocolSettings, bool forceMultiplayer = false)
        {
            GetUpdater(forceMultiplayer).Update(protocolSettings);

            var handler = ProtocolSettingsInitialized;
            if (handler != null)
                handler();
        }

        public void UpdateRoom(pRoom room)
        {
            GetUpdater(false).UpdateRoom(room);
        }

        /// <summary>
        /// Singleplayer rules apply only once the game is in singleplayer mode.
        /// </summary>
        private ISetupProtocolSettingsUpdater GetUpdater(bool forceMultiplayer)
        {
            var gameMode = !forceMultiplayer && GameMode == Enums.GameMode.Singleplayer
                ? Enums.GameMode.Singleplayer
                : Enums.GameMode.Multiplayer;
            return _setupProtocolSettingsUpdaterFactory.Create(gameMode.ToString());
        }

        private void ProcessEventServiceOnSetupProtocolSucceeded(pProtocolSettings protocolSettings)
        {
            InitializeProtocolSettings(protocolSettings, true);
        }
    }
}
