/*
 * Runs a single-player survival session by overriding the shared survival game process controller.
 * Server-event subscription, graceful disconnect and server-events subscription are left empty,
 * and the local server object is kept here and handed back on release. The tools time controller
 * follows the HUD state: it pauses at once when the state is false and resumes after a delay when
 * it is true. The same time controller's ticks drive a tap countdown, so holding dig with the
 * magic stick in hand for CastHookDelayTicks ticks tries one hook cast. Leaving the game first
 * asks the local server for a screenshot, then runs the base leave after a delay.
 */
using System.Collections.Generic;
using Planet.Ads;
using Planet.Controller.Account;
using Planet.Controller.Audio;
using Planet.Controller.Entity;
using Planet.Controller.Environment;
using Planet.Controller.Game.HUD;
using Planet.Controller.Game.Survival;
using Planet.Controller.Map;
using Planet.Controller.ProgressBar;
using Planet.Controller.Shared.Spinner;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Atlas;
using Planet.Model.DamageSource;
using Planet.Model.Entity.TileEntity;
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Model.Options;
using Planet.Scripts.Enums.View;
using Planet.Service.Audio;
using Planet.Service.CrashWatcher;
using Planet.Service.EntityPool;
using Planet.Service.Facebook;
using Planet.Service.Map;
using Planet.Service.MediaShare;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.Options;
using Planet.Service.ParticleGenerator;
using Planet.Service.Rewards;
using Planet.Service.Singleplayer;
using Planet.Service.Survival;
using Planet.Service.Tools;
using Planet.Service.TopNotification;
using Planet.Service.UserInput;
using Planet.Tools.Map;
using Planet.View;
using Uniject;
using UnityEngine;
using IToolsService = Planet.Service.Tools.IToolsService;

namespace Planet.Controller.Game
{
    public class SingleplayerSurvivalGameProcessController : SurvivalGameProcessController
    {
        /// <summary>
        /// Number of time-controller ticks that dig must stay held, with the magic stick in hand,
        /// before a hook cast is tried; the countdown restarts from this value on each dig start.
        /// </summary>
        private const int CastHookDelayTicks = 10;

        /// <summary>
        /// Local server for this session; Release adds it to the returned list and then nulls it,
        /// so it is only valid until Release.
        /// </summary>
        private ISurvivalSingleplayerServer _singleplayerServer;

        /// <summary>
        /// True from dig start until dig stop or until the hook cast fires, and gates the tick
        /// countdown.
        /// </summary>
        private bool _isTap;
        /// <summary>
        /// Ticks left before the hook cast; it only goes down on ticks where a tap is active and
        /// the magic stick is in hand.
        /// </summary>
        private int _tapTickTimer;
        private readonly IToolsService _toolsService;

        public SingleplayerSurvivalGameProcessController(ISurvivalSingleplayerServer singleplayerServer,
            IProcessEventService processEventService, IProcessActionService processActionService,
            IEntityPoolService survivalEntityPoolService, IEnvironmentController environmentController,
            IMapController mapController, IProgressBarController progressBarController,
            IUserInputService userInputService, IBlockInteractionController blockInteractionController,
            ITeleportService teleportService, IConnectionManager connectionManager, IPlayerController playerController,
            ISurvivalHUDController hudController, IWindowsService windowsService, IOptionsService optionsService,
            IBlocksProcessService blocksProcessService, IMap map, IAccount account,
            IAudioListenerService audioListenerService, IModalViewStack modalViewStack, IViewStack viewStack,
            ISpinnerController spinnerController, IThreadController threadController,
            IViewControllerFactory viewControllerFactory, IItemStackFactory itemStackFactory,
            IEntityInteractionService entityInteractionService, IPortalActivationService portalActivationService,
            IDamageSpriteController damageSpriteController, IMediaShareService mediaShareService,
            ITileEntityFactory tileEntityFactory, ICraftRecipesService craftRecipesService,
            IFacebookService facebookService, IParticleGeneratorService particleGeneratorService,
            IAtlasResources atlasResources,
            IAccountController accountController, IAnimateTexturesService animateTexturesService,
            IGenericFactory<IDirectionArrowController> directionArrowControllerFactory,
            IDelayedStartLauncher delayedStartLauncher, ICrashWatcherService crashWatcherService,
            IDamageSourceLibrary damageSourceLibrary, IAudioController audioController, IAverageFPS averageFps,
            IToolsService toolsService,
            IAdsManager adsManager, ITopNotificationService topNotificationService, IRewardService rewardService) :
            base(processEventService,
                processActionService, survivalEntityPoolService, environmentController, mapController,
                progressBarController, userInputService, blockInteractionController, teleportService, connectionManager,
                playerController, hudController, windowsService, optionsService, blocksProcessService, map, account,
                audioListenerService, modalViewStack, viewStack, spinnerController, threadController,
                viewControllerFactory, itemStackFactory, entityInteractionService, portalActivationService,
                damageSpriteController, mediaShareService, tileEntityFactory, craftRecipesService, facebookService,
                particleGeneratorService, atlasResources,
                accountController, animateTexturesService, directionArrowControllerFactory, delayedStartLauncher,
                crashWatcherService, damageSourceLibrary, audioController, averageFps, toolsService, adsManager,
                topNotificationService, rewardService)
        {
            _singleplayerServer = singleplayerServer;
            _toolsService = toolsService;
            // Chunk requests in this mode use the simple algorithm, set once when the controller
            // is built.
            MapController.SetRequestChunksAlgorithm(RequestChunksAlgorithm.Simple);
        }

        protected override GameType Type
        {
            get { return GameType.SingleplayerSurvival; }
        }

        protected override void FinishInitialBuild()
        {
            // While IsNotInitialChunksLoadedAdsClosed reports true, the base finish step is
            // skipped, so the initial build completes only on a call where that check is false.
            if (IsNotInitialChunksLoadedAdsClosed())
            {
                return;
            }

            base.FinishInitialBuild();
        }

        public override IList<Uniject.Interface.IReleasable> Release()
        {
            // Removes the tick handler added in Subscribe before the base releases its parts, so
            // no tick reaches the tap countdown after release.
            ToolsService.TimeController.Tick -= TimeControllerOnTick;
            var processList = base.Release();
            // The local server joins the base release list so the caller releases it together with
            // everything else.
            processList.Add(_singleplayerServer);
            _singleplayerServer = null;
            return processList;
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            ToolsService.TimeController.Tick += TimeControllerOnTick;
        }

        protected override void ProcessGracefulDisconnect()
        {

        }

        protected override void SubscribeServerEvents()
        {

        }

        protected override void ConnectionManagerOnConnectingInterrupted(bool obj)
        {
            // Any interrupted connection leaves the game, whatever flag is passed.
            LeaveGame();
        }

        protected override void HUDControllerOnOptionsWindowClosed(OptionsItemType optionsItemType)
        {
            base.HUDControllerOnOptionsWindowClosed(optionsItemType);

            if (optionsItemType == OptionsItemType.ViewDistance)
            {
                // Of all the options, only view distance makes the local server refresh.
                _singleplayerServer.Refresh();
            }

            // Disconnect runs after every options-window close, whichever option was changed.
            ConnectionManager.Disconnect();
        }

        protected override void ShowRespawnDialog(Vector2i correctedChunkPosition)
        {
            // The chunk position is shown as "(X,Z)", so chunk (3, -7) becomes "(3,-7)"; the
            // Closed handler is added again on every call.
            WindowsService.DialogWindowController.ShowSingleplayerRespawnDialog(string.Format("({0},{1})",
                correctedChunkPosition.X, correctedChunkPosition.Z));
            WindowsService.DialogWindowController.Closed += RespawnDialogWindowControllerOnClosed;
        }

        protected override void HUDControllerOnStateChanged(bool state)
        {
            base.HUDControllerOnStateChanged(state);
            var timeController = _toolsService.TimeController;

            // Resuming is deferred through DelayedStartLauncher with a delay of 50, while pausing
            // happens at once.
            if (state)
                DelayedStartLauncher.PerformAction(() => { timeController.ResumeTime(); }, 50, true);
            else
                timeController.PauseTime();
        }

        protected override void LeaveGame()
        {
            // The screenshot is requested first, and the base leave logic runs only after a delay
            // of 10.
            _singleplayerServer.TakeScreenShot();
            DelayedStartLauncher.PerformAction(() => { base.LeaveGame(); }, 10, true);
        }

        protected override void LeavingMap()
        {
            // The base LeavingMap is deferred with a delay of 50 instead of running at once.
            DelayedStartLauncher.PerformAction(() => { base.LeavingMap(); }, 50, true);
        }

        protected override void UserInputServiceOnDigStart(Vector2 vector2)
        {
            _isTap = true;
            // Each dig start resets the countdown, so a new press always waits the full 10 ticks.
            _tapTickTimer = CastHookDelayTicks;
            base.UserInputServiceOnDigStart(vector2);
        }

        protected override void UserInputServiceOnDigStop()
        {
            // Letting go of dig before the countdown reaches zero cancels the cast.
            _isTap = false;
            base.UserInputServiceOnDigStop();
        }

        protected override void ShowSpinner()
        {
            // Uses the Saving waiting type with 25 as the second argument and no priority.
            SpinnerController.Show(WaitingType.Saving, 25, SpinnerPriority.None);
        }

        protected override void ServerEventsSubscription()
        {

        }

        /// <summary>
        /// Trace: dig start sets the timer to 10, and each tick with the stick in hand lowers it by
        /// one. On the tenth such tick it reaches 0, the tap is cleared and TryCastHook runs once.
        /// Ticks without the stick in hand return early, so the countdown holds rather than resets.
        /// </summary>
        private void TimeControllerOnTick()
        {
            if (!_isTap)
            {
                return;
            }

            if (!PlayerController.IsItemInHand((int)GameItemEnum.MagicStick))
            {
                return;
            }

            _tapTickTimer--;
            if (_tapTickTimer > 0)
            {
                return;
            }

            _isTap = false;
            BlockInteractionController.TryCastHook();
        }
    }
}
