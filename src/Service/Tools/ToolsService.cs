using System;
using Planet.Enums;
using Planet.Model.Options;
using Planet.Scripts.Controller;
using Planet.Service.Map;
using Planet.Service.Network;
using Planet.Service.Options;
using protocol;
using Ninject;
using Uniject;

namespace Planet.Service.Tools
{
    /// <summary>
    /// Keeps the services that differ between singleplayer and multiplayer, chosen by name from
    /// the game mode. The protocol settings are one object both updaters write to; the settings a
    /// server sends are always applied by the multiplayer updater. No caller sets the mode: it
    /// follows the game type last started (singleplayer and the tutorial, or multiplayer), which
    /// the game stores in the options before it builds the game's controllers.
    /// </summary>
    public class ToolsService : IToolsService
    {
        private readonly IInitializableSetupProtocolSettings _setupProtocolSettings;
        private readonly IGenericFactory<ICoordinatesOffsetService> _coordinatesOffsetServiceFactory;
        private readonly IGenericFactory<ISetupProtocolSettingsUpdater> _setupProtocolSettingsUpdaterFactory;
        private readonly IKernel _kernel;
        private readonly ITimeControllerManager _timeController;
        private readonly object _lockObject = new object();
        private ICoordinatesOffsetService _coordinatesOffsetService;
        private IOptionsService _optionsService;

        public ToolsService(IInitializableSetupProtocolSettings setupProtocolSettings,
            IGenericFactory<ICoordinatesOffsetService> coordinatesOffsetServiceFactory,
            IGenericFactory<ISetupProtocolSettingsUpdater> setupProtocolSettingsUpdaterFactory,
            ITimeControllerManager timeController, IKernel kernel)
        {
            _setupProtocolSettings = setupProtocolSettings;
            _coordinatesOffsetServiceFactory = coordinatesOffsetServiceFactory;
            _setupProtocolSettingsUpdaterFactory = setupProtocolSettingsUpdaterFactory;
            _timeController = timeController;
            _kernel = kernel;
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

        public ICoordinatesOffsetService CoordinatesOffsetService
        {
            get
            {
                FollowGameType();
                return _coordinatesOffsetService;
            }
        }

        public GameMode? GameMode { get; private set; }

        public ISetupProtocolSettings SetupProtocolSettings
        {
            get
            {
                FollowGameType();
                return _setupProtocolSettings;
            }
        }

        public ITimeControllerManager TimeController
        {
            get
            {
                FollowGameType();
                return _timeController;
            }
        }

        /// <summary>
        /// The time controller is made anew for the mode, so ticks of the mode left behind stop.
        /// Singleplayer has no server to send the protocol settings: its updater sets its own
        /// rules and recipes on a fresh set.
        /// </summary>
        public void Initialize(GameMode gameMode)
        {
            lock (_lockObject)
            {
                GameMode = gameMode;
                _coordinatesOffsetService = _coordinatesOffsetServiceFactory.Create(gameMode.ToString());
                _timeController.CreateTimeController(gameMode);
                if (gameMode == Enums.GameMode.Singleplayer)
                {
                    InitializeProtocolSettings(new pProtocolSettings());
                }
            }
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
            FollowGameType();
            var gameMode = !forceMultiplayer && GameMode == Enums.GameMode.Singleplayer
                ? Enums.GameMode.Singleplayer
                : Enums.GameMode.Multiplayer;
            return _setupProtocolSettingsUpdaterFactory.Create(gameMode.ToString());
        }

        /// <summary>
        /// The options service is looked up at first use: it needs this service (through the
        /// action service) in its constructor.
        /// </summary>
        private void FollowGameType()
        {
            lock (_lockObject)
            {
                if (_optionsService == null)
                {
                    _optionsService = _kernel.Get<IOptionsService>();
                }

                var gameMode = _optionsService.Options.LastGameType.IsSinglePlayer()
                    ? Enums.GameMode.Singleplayer
                    : Enums.GameMode.Multiplayer;
                if (GameMode != gameMode)
                {
                    Initialize(gameMode);
                }
            }
        }

        private void ProcessEventServiceOnSetupProtocolSucceeded(pProtocolSettings protocolSettings)
        {
            InitializeProtocolSettings(protocolSettings, true);
        }
    }
}
