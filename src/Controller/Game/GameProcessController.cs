/*
 * Runs one in-game session for subclasses that supply the entity-click checks and the spawn-zone
 * message. The constructor wires services and the HUD, map, reward and media-share events. JoinMap
 * or RejoinMap then starts loading, and Subscribe hooks player input and server events for that
 * join. The HUD is revealed only once the initial chunk build has finished and any displayed
 * fullscreen ad has closed, tracked by shared boolean flags; teleports finish behind the same kind
 * of gate. Network errors, session restore and teleports move the player between disabled and
 * enabled states, and QuitGame followed by Release tears everything down.
 */
using System;
using System.Collections.Generic;
using Planet.Service.EntityPool;
using Planet.Service.Facebook;
using Planet.Service.MediaShare;
using Planet.Service.TopNotification;
using Planet.Tools.Extensions;
using Planet.View;
using protocol;
using UnityEngine;
using Bounds2i = Planet.Tools.Bounds2i;
using Chunk = Planet.Model.Map.Chunk;
using SpinnerPriority = Planet.Scripts.Enums.View.SpinnerPriority;
using TopNotificationSource = Planet.Scripts.Enums.View.TopNotificationSource;
using Vector2i = Planet.Tools.Map.Vector2i;
using Vector3i = Planet.Tools.Map.Vector3i;
using Planet.Ads;
using Planet.Controller.Account;
using Planet.Controller.Audio;
using Planet.Controller.Environment;
using Planet.Controller.Shared.Spinner;
using Planet.Enums;
using Planet.Enums.Store;
using Planet.Enums.View;
using Planet.Model.Atlas;
using Planet.Model.Map;
using Planet.Model.Options;
using Planet.Model.Map.Item;
using Planet.Service.Audio;
using Planet.Service.Map;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.Options;
using Planet.Service.ParticleGenerator;
using Planet.Service.Rewards;
using Planet.Service.Tools;
using Planet.Service.UserInput;
using Planet.Tools;
using Planet.Model.Map.Block;
using Planet.View.Game.HUD.MediaShare;
using Planet.View.Shared.ToolButton;

namespace Planet.Controller.Game
{
    using System.Diagnostics;
    using global::Planet.Controller.Entity;
    using global::Planet.Controller.Game.HUD;
    using global::Planet.Controller.Game.Survival;
    using global::Planet.Controller.Map;
    using global::Planet.Controller.ProgressBar;
    using global::Planet.View.Entity;
    using Uniject;
    using Uniject.Interface;

    /// <summary>
    /// Release hands the owned controllers back instead of releasing them, so the caller must
    /// release them; most references are nulled afterwards, which leaves the instance unusable.
    /// </summary>
    public abstract class GameProcessController : IGameProcessController, IReleasable
    {
        /// <summary>
        /// Shows the loading, teleport and main-menu fullscreen ads; its FullscreenAdDisplayed and
        /// FullscreenAdDismissed events drive the ad-wait flags below.
        /// </summary>
        private readonly IAdsManager _adsManager;

        protected IEnvironmentController EnvironmentController;
        protected IItemStackFactory ItemStackFactory;

        protected readonly IMap Map;
        protected readonly IOptionsService OptionsService;
        protected IPlayerController PlayerController;
        protected readonly IProcessEventService ProcessEventService;
        protected readonly ISpinnerController SpinnerController;

        protected readonly IThreadController ThreadController;
        protected readonly IUserInputService UserInputService;
        protected readonly IWindowsService WindowsService;
        protected readonly IAccount Account;
        protected readonly IAverageFPS AverageFps;
        private readonly IAccountController _accountController;
        private readonly IAtlasResources _atlasResources;
        private readonly IAudioListenerService _audioListenerService;
        protected readonly IConnectionManager ConnectionManager;
        protected IEntityPoolService EntityPoolService;
        private readonly IFacebookService _facebookService;
        private readonly IMediaShareService _mediaShareService;
        private readonly IModalViewStack _modalViewStack;
        protected readonly IToolsService ToolsService;
        protected readonly IProgressBarController ProgressBarController;
        private readonly IViewStack _viewStack;

        protected IParticleGeneratorService ParticleGeneratorService;

        protected IBlockInteractionController BlockInteractionController;

        protected IMapController MapController;
        protected IProcessActionService ProcessActionService;
        private IBlocksProcessService _blocksProcessService;

        protected ITeleportService TeleportService;
        private IAnimateTexturesService _animateTexturesService;
        private readonly IGenericFactory<IDirectionArrowController> _directionArrowControllerFactory;

        protected readonly IDelayedStartLauncher DelayedStartLauncher;
        private readonly IAudioController _audioController;

        /// <summary>
        /// Armed when BlockInteractionController reports a dig start, and disarmed by StopDig after
        /// it sends one HoldFinish. This keeps StopDig from sending HoldFinish when no dig is
        /// running. A network error clears it without sending anything.
        /// </summary>
        private bool _processingDigStop;

        /// <summary>
        /// Marks that input must be re-enabled after a reconnect. Network errors OR it in, so it
        /// survives repeated errors, and LeaveGame sets it. Only the after-restore chunk handler
        /// clears it, once input is back on.
        /// </summary>
        private bool _shouldRestoreUserInputService;
        /// <summary>
        /// Whether the HUD was on screen. HUD state changes keep it current and network errors
        /// recompute it; after a session restore it decides whether the HUD must be shown again.
        /// </summary>
        private bool _hudControllerShown;
        /// <summary>
        /// Set by Release so that a later QuitGame returns at once instead of touching controllers
        /// that are already nulled.
        /// </summary>
        private bool _released;

        /// <summary>
        /// These three flags form the ad gate shared by FinishTeleport and FinishInitialBuild.
        /// _waitForAdsShown means an ad was requested, _waitForAdsClosed means it actually
        /// appeared, and _isAdsClosed means it was dismissed. All three are cleared when a gated
        /// step passes.
        /// </summary>
        private bool _waitForAdsShown;
        private bool _waitForAdsClosed;
        private bool _isAdsClosed;
        /// <summary>
        /// Teleport half of the gate: set when all of a teleport's chunks are loaded, cleared when
        /// a new teleport succeeds.
        /// </summary>
        private bool _allChunksLoaded;
        /// <summary>
        /// Initial-build half of the gate, reset by Subscribe at each join and set when the initial
        /// chunk build completes. The deferred loading ad also checks it and does not show once
        /// loading has finished.
        /// </summary>
        private bool _allInitialChunksLoaded;

        /// <summary>
        /// Closure of the last teleport request, kept so that a ToManyTeleportRequests failure can
        /// replay it with IgnoreTimeLimit set. ResetTeleportAction clears it.
        /// </summary>
        protected Action LastTeleportAction;
        /// <summary>
        /// Read by the next teleport closure, which puts it back to false right after the call, so
        /// the override lasts for one request.
        /// </summary>
        protected bool IgnoreTimeLimit;
        /// <summary>
        /// Nonzero while a teleport-to-friend join is pending. RestoreLookRadius reads it as the
        /// sign that the look radius was shrunk and must be restored.
        /// </summary>
        protected long TeleportToFriendId;
        /// <summary>
        /// The look radius JoinMap saved before forcing it to 2 for a friend teleport.
        /// RestoreLookRadius puts it back and zeroes it.
        /// </summary>
        private int _originalChunkletLookRadius;
        protected readonly ITopNotificationService TopNotificationService;
        private readonly IRewardService _rewardService;

        /// <summary>
        /// The room from the last JoinMap or RejoinMap. The quit menu reads it to decide on the
        /// like dialog, and the like dialog reads it for the room id it sends.
        /// </summary>
        private pRoom _room;
        private IDirectionArrowController _directionArrowController;

        /// <summary>
        /// The setter is private because Release nulls the HUD after returning it for release.
        /// </summary>
        protected IHUDController HUDController { get; private set; }

        /// <summary>
        /// Returns true when the finger hits an entity; with sendAction set, the hit is also acted
        /// on. Build aborts on a hit, and Select skips block highlighting.
        /// </summary>
        protected abstract bool CheckOnEntityClicked(Vector2 fingerPosition, bool sendAction = false);

        protected abstract bool CheckIntersectionBetweenBlockAndEnemies(Vector2 fingerPosition);

        protected abstract void ShowSpawnZoneRestrictionMessage();

        /// <summary>
        /// A few steps depend on order. The HUD gets its starting chunk from the playerController
        /// parameter before the field is stored. The game audio listener is registered, but the
        /// menu listener stays active until FinishInitialBuild. The audio controller stays disabled
        /// until HUD ready, a finished teleport or a session restore turns it back on.
        /// </summary>
        protected GameProcessController(
            IProcessEventService processEventService,
            IProcessActionService processActionService,
            IEntityPoolService entityPoolService,
            IEnvironmentController environmentController,
            IMapController mapController, 
            IProgressBarController progressBarController,
            IUserInputService userInputService,
            IToolsService toolsService,
            IBlockInteractionController blockInteractionController,
            ITeleportService teleportService,
            IConnectionManager connectionManager,
            IPlayerController playerController,
            IHUDController hudController,
            IWindowsService windowsService,
            IOptionsService optionsService,
            IBlocksProcessService blocksProcessService,
            IMap map,
            IAccount account,
            IAudioListenerService audioListenerService,
            IModalViewStack modalViewStack,
            IViewStack viewStack,
            ISpinnerController spinnerController,
            IThreadController threadController,
            IMediaShareService mediaShareService,
            IFacebookService facebookService,
            IItemStackFactory itemStackFactory,
            IParticleGeneratorService particleGeneratorService,
            IAtlasResources atlasResources,
            IAccountController accountController,
            IAnimateTexturesService animateTexturesService,
            IGenericFactory<IDirectionArrowController> directionArrowControllerFactory,
            IDelayedStartLauncher delayedStartLauncher,
            IAudioController audioController,
            IAverageFPS averageFps,
            IAdsManager adsManager,
            ITopNotificationService topNotificationService,
            IRewardService rewardService)
        {
            // Caps rendering at 60 frames per second for every session this controller starts.
            UnityEngine.Application.targetFrameRate = 60;
            AverageFps = averageFps;
            _animateTexturesService = animateTexturesService;
            EntityPoolService = entityPoolService;
            _directionArrowControllerFactory = directionArrowControllerFactory;
            DelayedStartLauncher = delayedStartLauncher;
            _audioController = audioController;
            MapController = mapController;
            HUDController = hudController;
            HUDController.CurrentChunkPosition = playerController.ChunkPosition;
            WindowsService = windowsService;
            ProgressBarController = progressBarController;
            ProcessActionService = processActionService;
            ProcessEventService = processEventService;
            EnvironmentController = environmentController;
            TeleportService = teleportService;
            
            OptionsService = optionsService;
            _blocksProcessService = blocksProcessService;
            BlockInteractionController = blockInteractionController;
            ToolsService = toolsService;
            Map = map;
            Account = account;
            PlayerController = playerController;
            PlayerController.HotbarChanged += PlayerControllerOnHotbarChanged;
            _audioListenerService = audioListenerService;
            _audioListenerService.SetGameAudioListener(PlayerController.AudioListener);
            _audioListenerService.SwitchToMenuListener();
            UserInputService = userInputService;
            ConnectionManager = connectionManager;
            _adsManager = adsManager;
            _audioController.Enabled = false;
            TopNotificationService = topNotificationService;
            _rewardService = rewardService;

            // These map, process and HUD subscriptions last for the controller's whole life. The
            // per-join input and server subscriptions are added later by Subscribe and
            // SubscribeServerEvents.
            ProcessActionService.RequiredGameStateProblem += ProcessActionServiceOnRequiredGameStateProblem;
            ProcessEventService.JoinMapSucceeded += ProcessEventServiceOnJoinMapSucceeded;
            ProcessEventService.JoinMapFailed += ProcessEventServiceOnJoinMapFailed;
            ProcessEventService.RoomUpdated += ProcessEventServiceRoomUpdated;
            MapController.MaxChunksCountExceeded += MapControllerOnMaxChunksCountExceeded;
            MapController.UpdatedChunkMetadata += RentableCheckerOnUpdatedChunkMetadata;
            MapController.ProgressBarValueChanged += MapControllerOnProgressBarValueChanged;
            ProcessEventService.UpdateTickEventReceived += ProcessEventServiceOnUpdateTickEventReceived;

            // This virtual call runs from the constructor, so an override executes before the
            // derived constructor body. It can rely only on fields this base constructor has
            // already set.
            ServerEventsSubscription();

            HUDController.QuitMenuItemPressed += HUDControllerOnQuitMenuItemPressed;
            HUDController.ChatMessageSent += HUDControllerOnChatMessageSent;
            HUDController.MediaShareActionPerformed += HUDControllerOnMediaShareActionPerformed;
            HUDController.UserInputStateChanged += HudControllerOnUserInputStateChanged;
            // HUDControllerOnReady removes itself when it runs, so this subscription fires once
            // per controller.
            HUDController.Ready += HUDControllerOnReady;
            HUDController.StateChanged += HUDControllerOnStateChanged;
            HUDController.ToolButtonClicked += HudControllerOnToolButtonClicked;
            HUDController.TeleportToPlayer += HUDControllerOnTeleportToPlayer;

            BlockInteractionController.BlockDestroyed += BlockInteractionControllerOnBlockDestroyed;

            _modalViewStack = modalViewStack;
            _viewStack = viewStack;
            SpinnerController = spinnerController;
            ThreadController = threadController;
            ItemStackFactory = itemStackFactory;
            _mediaShareService = mediaShareService;
            _facebookService = facebookService;
            ParticleGeneratorService = particleGeneratorService;
            _atlasResources = atlasResources;
            _accountController = accountController;

            _mediaShareService.PrepareForScreenshotTaken += MediaShareServiceOnPrepareForScreenshotTaken;
            _mediaShareService.ScreenshotTaken += MediaShareServiceOnScreenshotTaken;

            // Applies the saved texture pack before any chunk is built; the options handler
            // repeats these two calls when the user switches packs.
            _atlasResources.SetTexturePack(OptionsService.Options.TexturePack);
            _animateTexturesService.UpdateSkin();

            UserInputService.RegisterTouchInputController();
            UserInputService.RegisterKeyboardController();

            // The map controller is given the player before any JoinMap, so chunk requests can be
            // based on the player's position.
            MapController.SetPlayerController(PlayerController);
            MapController.SetRequestChunksAlgorithm(RequestChunksAlgorithm.Extended);

            // Counts one more game start each time a controller is constructed.
            OptionsService.SetGamesStartedAfterDeath(OptionsService.Options.GamesStartedAfterDeath + 1);

            _rewardService.ActionSucceeded += RewardServiceOnActionSucceeded;
            _rewardService.ActionFailed += RewardServiceOnActionFailed;
            _rewardService.RewardedAdDisplayed += RewardServiceOnRewardedAdDisplayed;

            SLogger.LogToReport(SLogger.LogComponents.Messages, string.Format("Create {0}", this));
        }

        /// <summary>
        /// Checked in ProcessEventServiceOnMapRejoined; when it is false, the rejoin skips
        /// SubscribeChunksAfterRejoin.
        /// </summary>
        protected virtual bool SubscribeNeeded
        {
            get { return true; }
        }

        /// <summary>
        /// Created on first access through the factory and then cached. Release adds it to the
        /// returned list only if it was ever created.
        /// </summary>
        protected IDirectionArrowController DirectionArrowController
        {
            get
            {
                return _directionArrowController ?? (_directionArrowController = _directionArrowControllerFactory.Create());
            }
        }

        /// <summary>
        /// While the rewarded ad plays, the held hand action is finished and the player is reported
        /// as deactivated. Success or failure reactivates the player.
        /// </summary>
        private void RewardServiceOnRewardedAdDisplayed()
        {
            ProcessActionService.HandAction(ActionType.HoldFinish);
            ProcessActionService.PlayerDeactivatedAction();
        }

        /// <summary>
        /// A failed load still reactivates the player after the notification, so play is not left
        /// suspended.
        /// </summary>
        private void RewardServiceOnActionFailed(RewardService.FailReason reason)
        {
            TopNotificationService.ShowNotification(LangResources.Messages.UnableToLoadRewardedVideo,  TopNotificationSource.None);
            ActivatePlayerAfterRewardedAdsClose();
        }

        private void RewardServiceOnActionSucceeded(RewardStoreItemType type)
        {
            ActivatePlayerAfterRewardedAdsClose();
        }

        /// <summary>
        /// Stops the dig first so the dig that triggered the video does not continue. It then
        /// undoes RewardServiceOnRewardedAdDisplayed with HoldFinish and reactivation.
        /// </summary>
        private void ActivatePlayerAfterRewardedAdsClose()
        {
            BlockInteractionController.DigStop();
            ProcessActionService.HandAction(ActionType.HoldFinish);
            ProcessActionService.PlayerActivatedAction();
        }

        /// <summary>
        /// Only a destroyed block whose id equals 200 starts the rewarded video; every other id is
        /// ignored here.
        /// </summary>
        private void BlockInteractionControllerOnBlockDestroyed(byte blockId)
        {
            if (blockId == 200)
            {
                BlockInteractionController.DigStop();
                _rewardService.PerformRewardedVideo();
            }
        }

        /// <summary>
        /// Runs from the constructor, so these server and connection handlers are active before any
        /// map is joined. Overrides can replace or extend the set.
        /// </summary>
        protected virtual void ServerEventsSubscription()
        {
            ProcessEventService.ActionFailed += ProcessEventServiceOnActionFailed;
            ProcessEventService.PutBlockFailedEvent += ProcessEventServiceOnPutBlockFailedEvent;
            ProcessEventService.RestoreSessionSucceeded += OnRestoreSessionSucceeded;
            ProcessEventService.RestoreSessionFailed += OnRestoreSessionFailed;
            ProcessEventService.RewardActivitySucceeded += ProcessEventServiceOnRewardActivitySucceeded;
            ConnectionManager.NetworkErrorHappened += ConnectionManagerOnNetworkErrorHappened;
        }

        /// <summary>
        /// Shows the coin amount from the server in a top notification and plays the bonus sound.
        /// </summary>
        private void ProcessEventServiceOnRewardActivitySucceeded(long coins)
        {
            TopNotificationService.ShowNotification(string.Format(LangResources.Store.RewardSucceeded, coins),  TopNotificationSource.None, iconPath: "GiftBox");
            _audioController.PlayBonusReceive();
        }

        /// <summary>
        /// Read at each join and rejoin and passed to
        /// MapController.SetSpawnZoneHighlightingEnabled.
        /// </summary>
        protected virtual bool SpawnZoneHighlightingEnabled
        {
            get { return ToolsService.SetupProtocolSettings.SpawnZoneVisualBorderEnabled; }
        }

        /// <summary>
        /// InvalidProtocol and NoticeOtherClient drop the connection. VersionMismatch and every
        /// other error do nothing in this base version.
        /// </summary>
        protected virtual void ProcessEventServiceOnActionFailed(ActionError actionError, pMessage.Type type)
        {
            switch (actionError)
            {
                case ActionError.InvalidProtocol:
                case ActionError.NoticeOtherClient:
                    ConnectionManager.Disconnect();
                    break;
                case ActionError.VersionMismatch:
                    return;
            }
        }

        /// <summary>
        /// The disconnect is queued as a Connection task on the main thread, so
        /// ProgressBarControllerOnClosed, which clears Connection tasks, can drop it before it
        /// runs.
        /// </summary>
        private void MapControllerOnMaxChunksCountExceeded()
        {
            ThreadController.AddTaskToMainThread(ConnectionManager.Disconnect, true, Planet.Enums.Thread.TaskType.Connection);
        }

        /// <summary>
        /// Hotbar edits made while the player is dead are not sent to the server.
        /// </summary>
        private void PlayerControllerOnHotbarChanged(int[] hotBar)
        {
            if (PlayerController.IsAlive)
            {
                ProcessActionService.UpdateHotbarAction(hotBar);
            }
        }

        /// <summary>
        /// Base sessions report Creative. The value goes to PlayerController.Initialize, the
        /// GameQuit event, the camera-mode call and the login-counter check.
        /// </summary>
        protected virtual GameType Type
        {
            get { return GameType.Creative; }
        }

        /// <summary>
        /// Detaches all three login handlers first so that only this login resumes the share, then
        /// resumes the action stored before the login dialog. A screenshot is queued as a
        /// main-thread task after the controls come back; recording starts straight away.
        /// </summary>
        private void FacebookServiceOnFacebookLoginSucceeded()
        {
            _facebookService.FacebookLoginSucceeded -= FacebookServiceOnFacebookLoginSucceeded;
            _facebookService.FacebookLoginFailed -= FacebookServiceOnFacebookLoginFailed;
            _facebookService.FacebookAlreadyLogin -= FacebookServiceOnFacebookLoginSucceeded;

            switch (_mediaShareService.InitiatedMediaShareAction)
            {
                case MediaShareAction.TakeScreenshot:
                    ThreadController.AddTask(
                        () =>
                        {
                            SetControlsState(true);
                            _mediaShareService.TakeScreenshot();
                        }, 
                        Planet.Enums.Thread.Priority.MainThread,
                        Planet.Enums.Thread.TaskType.Default);
                    break;
                case MediaShareAction.StartRecording:
                    SetControlsState(true);
                    _mediaShareService.StartRecordingVideo();
                    break;
            }
        }

        /// <summary>
        /// long.MinValue means no friend. Any other friendId shrinks the look radius to 2 and
        /// records the friend, so HUDControllerOnReady teleports there; RestoreLookRadius later
        /// undoes the radius change. The join then continues in
        /// ProcessEventServiceOnJoinMapSucceeded or ProcessEventServiceOnJoinMapFailed.
        /// </summary>
        public virtual void JoinMap(pRoom room, int modeId, long friendId = long.MinValue)
        {
            _room = room;
            if (friendId != long.MinValue)
            {
                _originalChunkletLookRadius = OptionsService.Options.ChunkletLookRadius;
                OptionsService.SetChunkletLookRadius(2);
                TeleportToFriendId = friendId;
            }
            // Keeps the screen awake for the session; QuitGame returns it to the system setting.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // Closing the progress bar while loading leaves the map and disconnects through
            // ProgressBarControllerOnClosed.
            ProgressBarController.Closed += ProgressBarControllerOnClosed;
            // Loading starts with the look radius currently in the options, which is 2 for a
            // friend join.
            MapController.JoinMap(OptionsService.Options.ChunkletLookRadius, room.id, modeId);
            Account.MapJoined = true;
        }

        /// <summary>
        /// Used when the server already has the player on the map. It does in one step what JoinMap
        /// and the join-succeeded handler do together, but initializes the map with
        /// ChunkletLookRadius and schedules no loading ad.
        /// </summary>
        public virtual void RejoinMap(pPlayer playerInfo, List<pChunkPosition> pChunkPositions, long tick, pRoom room)
        {
            _room = room;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            ProgressBarController.Show();
            ProgressBarController.EnableBackButton();
            ProgressBarController.Closed += ProgressBarControllerOnClosed;

            MapController.SetLookRadius(OptionsService.Options.ChunkletLookRadius);

            EntityPoolService.Initialize();

            // Hooks input and server events and resets the initial-build gate before the map is
            // initialized.
            Subscribe();

            InitializePlayerMapPosition(playerInfo.position);

            MapController.Initialize(playerInfo.position, OptionsService.Options.ChunkletLookRadius);
            MapController.SetSpawnZoneHighlightingEnabled(SpawnZoneHighlightingEnabled);
            InitializeMapController(room);
            EnvironmentController.Init(tick);
            EnvironmentController.Enable(PlayerController.Head, PlayerController.Camera);
            MapController.AllRequestedChunksLoaded += MapControllerOnAllRequestedChunksLoaded;
            PlayerController.SetMinTimeBetweenMoveActionInMilliseconds(ToolsService.SetupProtocolSettings.MinTimeBetweenMoveAction);
            Account.MapJoined = true;
        }

        /// <summary>
        /// Cancels earlier delayed actions. Then, only if a loading ad is cached and not marked to
        /// be skipped, it defers showing the ad through DelayedStartLauncher. The deferred action
        /// returns without showing if the initial build has already finished.
        /// </summary>
        private void ScheduleShowFullscreenAd()
        {
            DelayedStartLauncher.StopAll();
            if (_adsManager.IsFullscreenAdCachedForLocation(LocationType.Loading) && !_adsManager.SkipDisplayingFullscreenAd)
            {
                DelayedStartLauncher.PerformAction(
                    () =>
                    {
                        if (_allInitialChunksLoaded)
                        {
                            return;
                        }

                        _adsManager.ShowFullscreenAd(LocationType.Loading, false);
                        // Arms the gate: AdsManagerOnFullscreenAdDisplayed reacts only while this
                        // flag is true.
                        _waitForAdsShown = true;
                        SLogger.Log(SLogger.LogComponents.Teleport, () => "ScheduleShowFullscreenAd: _waitForAdsShown = true");

                    }, 1, true, false);
            }

            // The skip request is consumed whether or not an ad was scheduled, so it applies to
            // one join only.
            _adsManager.SkipDisplayingFullscreenAd = false;
        }

        /// <summary>
        /// Detaches handlers and stops time and FPS recording, then returns the owned controllers
        /// and nulls their references. Setting _released makes later QuitGame calls return at once,
        /// and clearing GameQuit and GoToCreative means no listener is called after release.
        /// </summary>
        public virtual IList<IReleasable> Release()
        {
            GameQuit = null;
            // Time stays paused until MapControllerOnInitialBuildChunksCompleted resumes it.
            ToolsService.TimeController.PauseTime();
            AverageFps.StopRecord();
            AverageFps.Show();
            TopNotificationService.Close();

            UserInputService.EscapePressed -= UserInputServiceOnEscapePressed;
            TeleportService.TeleportSucceeded -= TeleportServiceOnTeleportSucceeded;
            TeleportService.TeleportFailed -= TeleportServiceOnTeleportFailed;
            MapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoaded;
            MapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoadedAfterRestoreSession;
            MapController.UpdatedChunkMetadata -= RentableCheckerOnUpdatedChunkMetadata;
            ProcessEventService.UseBlockFailed -= ProcessEventServiceOnUseBlockFailed;
            ProcessEventService.ActionFailed -= ProcessEventServiceOnActionFailed;
            ProcessEventService.BulkBlockUpdates -= ProcessEventServiceOnBulkBlockUpdates;
            ProcessEventService.ModifiedBlock -= ProcessEventServiceOnModifiedBlock;
            ProcessEventService.SubscribeChunksFailed -= ProcessEventServiceOnSubscribeChunksFailed;
            ProcessEventService.PlayerMoveFailedReceived -= ProcessEventServiceOnPlayerMoveFailedReceived;
            ProcessEventService.PositionChangedEventReceived -= ProcessEventServiceOnPositionChangedEventReceived;
            ProcessEventService.RestoreSessionSucceeded -= ProcessEventServiceOnRestoreSessionSucceeded;
            ProcessEventService.MapRejoined -= ProcessEventServiceOnMapRejoined;
            ProcessEventService.LeaveMapFailed -= ProcessEventServiceOnLeaveMapFailed;
            ProcessEventService.PlayerListEvent -= ProcessEventServiceOnPlayerListEvent;
            ProcessEventService.RestoreSessionFailed -= OnRestoreSessionFailed;
            ProcessEventService.RewardActivitySucceeded -= ProcessEventServiceOnRewardActivitySucceeded;
            ProcessEventService.NotificationMessage -= ProcessEventServiceOnNotificationMessage;

            PlayerController.TransformChanged -= PlayerControllerOnTransformChanged;
            PlayerController.CameraPositionChange -= PlayerControllerOnCameraPositionChanged;
            PlayerController.HotbarChanged -= PlayerControllerOnHotbarChanged;
            MapController.InitialBuildChunksCompleted -= MapControllerOnInitialBuildChunksCompleted;

            BlockInteractionController.DigFinished -= UserInputService.FinishDig;
            BlockInteractionController.DigFinished -= BlockInteractionControllerOnDigFinished;
            BlockInteractionController.BlockDestroyed -= BlockInteractionControllerOnBlockDestroyed;

            UserInputService.Move -= PlayerController.Move;
            UserInputService.SneakModeSet -= PlayerController.SetSneakMode;
            UserInputService.Look -= PlayerController.Look;
            UserInputService.FlyUp -= PlayerController.FlyUp;
            UserInputService.FlyModeSet -= UserInputServiceOnFlyModeSet;
            UserInputService.FlyDown -= PlayerController.FlyDown;
            UserInputService.DigStart -= UserInputServiceOnDigStart;
            BlockInteractionController.DigStarted -= BlockInteractionControllerOnDigStarted;
            UserInputService.Dig -= UserInputServiceOnDig;
            UserInputService.DigStop -= BlockInteractionController.DigStop;
            UserInputService.DigStop -= UserInputServiceOnDigStop;
            UserInputService.Select -= UserInputServiceOnSelect;
            BlockInteractionController.Selected -= BlockInteractionControllerOnSelected;
            UserInputService.Build -= UserInputServiceOnBuild;
            UserInputService.Zoom -= UserInputServiceOnZoom;
            MapController.ChunkletBuilt -= MapControllerOnChunkletBuilt;
            EnvironmentController.SkyLightLevelChanged -= EnvironmentControllerOnSkyLightLevelChanged;
            MapController.VisibleStateChanged -= MapControllerOnVisibleStateChanged;
            ConnectionManager.ConnectingInterrupted -= ConnectionManagerOnConnectingInterrupted;
            ConnectionManager.ConnectionLostDialogShown -= ConnectionManagerOnConnectionLostDialogShown;

            ProcessActionService.RequiredGameStateProblem -= ProcessActionServiceOnRequiredGameStateProblem;

            OptionsService.ChangeSkinSucceeded -= OptionsServiceOnChangeSkinSucceeded;

            _animateTexturesService.Disable();
            _accountController.RemoteLogout -= AccountControllerOnRemoteLogout;
            _accountController.LoginFailed -= AccountControllerOnLoginFailed;
            _accountController.RestoreSessionFailed -= AccountControllerOnRestoreSessionFailed;
            UserInputService.UnregisterTouchInputController();
            UserInputService.UnregisterKeyboardController();

            ProcessEventService.JoinMapSucceeded -= ProcessEventServiceOnJoinMapSucceeded;
            ProcessEventService.JoinMapFailed -= ProcessEventServiceOnJoinMapFailed;
            ProcessEventService.RoomUpdated -= ProcessEventServiceRoomUpdated;
            ProcessEventService.UpdateTickEventReceived -= ProcessEventServiceOnUpdateTickEventReceived;
            ProcessEventService.ChatMessageReceived -= ProcessEventServiceOnChatMessageReceived;
            ProcessEventService.ChatFailedEventReceived -= ProcessEventServiceOnChatFailedEventReceived;
            ProcessEventService.PutBlockFailedEvent -= ProcessEventServiceOnPutBlockFailedEvent;
            ConnectionManager.NetworkErrorHappened -= ConnectionManagerOnNetworkErrorHappened;

            _mediaShareService.PrepareForScreenshotTaken -= MediaShareServiceOnPrepareForScreenshotTaken;
            _mediaShareService.ScreenshotTaken -= MediaShareServiceOnScreenshotTaken;

            HUDController.RequestPlayersList -= HUDControllerOnRequestPlayersList;

            _rewardService.ActionSucceeded -= RewardServiceOnActionSucceeded;
            _rewardService.ActionFailed -= RewardServiceOnActionFailed;
            _rewardService.RewardedAdDisplayed -= RewardServiceOnRewardedAdDisplayed;

            // Drops any stored teleport retry so it cannot run after release.
            ResetTeleportAction();
            MapController.ProgressBarValueChanged -= MapControllerOnProgressBarValueChanged;
            _adsManager.FullscreenAdDisplayed -= AdsManagerOnFullscreenAdDisplayed;
            // Discards queued BuildChunklet tasks, including pending entity visibility checks from
            // MapControllerOnVisibleStateChanged.
            ThreadController.Clear(Planet.Enums.Thread.TaskType.BuildChunklet);

            var releasableObjects = new List<IReleasable>
            {
                HUDController,
                MapController,
                _blocksProcessService,
                BlockInteractionController,
                TeleportService,
                ItemStackFactory,
                EntityPoolService,
                EnvironmentController,
                _animateTexturesService,
                ParticleGeneratorService,
                PlayerController
            };

            // The arrow controller exists only if DirectionArrowController was read, so it is
            // released only in that case.
            if (_directionArrowController != null)
            {
                releasableObjects.Add(_directionArrowController);
            }

            _released = true;
            HUDController = null;
            PlayerController = null;
            _animateTexturesService = null;
            ParticleGeneratorService = null;
            _blocksProcessService = null;
            BlockInteractionController = null;
            TeleportService = null;
            ItemStackFactory = null;
            EntityPoolService = null;
            EnvironmentController = null;

            GoToCreative = null;

            return releasableObjects;
        }

        /// <summary>
        /// A failed login during play sends the player back to the title through ForceQuitToTitle.
        /// </summary>
        private void AccountControllerOnLoginFailed()
        {
            ForceQuitToTitle();
        }

        private void AccountControllerOnRemoteLogout()
        {
            ForceQuitToTitle();
        }

        /// <summary>
        /// Detaches the loading and teleport completion handlers so nothing resumes play. It then
        /// queues the teardown as a Critical main-thread task, which closes the spinner and
        /// disables input before Quit.
        /// </summary>
        private void ForceQuitToTitle()
        {
            TeleportService.AllRequestedChunksLoaded -= TeleportServiceOnAllRequestedChunksLoaded;
            ProgressBarController.Closed -= ProgressBarControllerOnClosed;
            MapController.InitialBuildChunksCompleted -= MapControllerOnInitialBuildChunksCompleted;
            MapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoaded;

            ThreadController.AddTaskToMainThread(
                () =>
                {
                    SpinnerController.Close(SpinnerPriority.None);
                    UserInputService.Disable();
                    HUDController.Close();
                    Quit();
                },
                true,
                Planet.Enums.Thread.TaskType.Critical);
        }

        /// <summary>
        /// A finished dig ends the same way as the user releasing the dig input: StopDig sends
        /// HoldFinish once.
        /// </summary>
        private void BlockInteractionControllerOnDigFinished(float f)
        {
            UserInputServiceOnDigStop();
        }

        /// <summary>
        /// Arms StopDig so the next stop sends a single HoldFinish.
        /// </summary>
        private void BlockInteractionControllerOnDigStarted(IChunk chunk)
        {
            _processingDigStop = true;
        }

        /// <summary>
        /// Selecting a block ends any running dig before the input service learns whether the
        /// target block changed.
        /// </summary>
        private void BlockInteractionControllerOnSelected(bool isNewBlock)
        {
            StopDig();
            UserInputService.SetIsNewBlockSelected(isNewBlock);
        }

        /// <summary>
        /// Passes !shouldReconnect to LeaveMap, which is true when no reconnect will follow, and
        /// then quits in either case.
        /// </summary>
        protected virtual void ConnectionManagerOnConnectingInterrupted(bool shouldReconnect)
        {
            MapController.LeaveMap(!shouldReconnect);
            Quit();
        }

        /// <summary>
        /// Detaches the close handler before closing the progress bar, so this close does not also
        /// leave the map and disconnect.
        /// </summary>
        private void ConnectionManagerOnConnectionLostDialogShown()
        {
            ProgressBarController.ProcessEscapePress(false);
            ProgressBarController.Closed -= ProgressBarControllerOnClosed;
            ProgressBarController.Close(false);
        }

        /// <summary>
        /// Puts the session into a waiting state until the session is restored: spinner on, audio
        /// off, dig state dropped, entity pools cleared, particles and animated textures stopped.
        /// Input and player are disabled, and the escape handler removed, only when they must be
        /// restored later. AccountControllerOnRestoreSessionFailed or the after-restore chunk
        /// handler brings them back.
        /// </summary>
        protected virtual void ConnectionManagerOnNetworkErrorHappened()
        {
            SLogger.Log(() => "ConnectionManagerOnNetworkErrorHappened");
            SpinnerController.Show(WaitingType.Connecting, 3, SpinnerPriority.None);
            _audioController.Enabled = false;
            _processingDigStop = false;
            ProgressBarController.ProcessEscapePress(false);
            EntityPoolService.ClearEntityPools();
            // The OR-assignment keeps the flag set across repeated errors. With input disabled, a
            // non-empty modal stack and an empty view stack, the expression is true; with input
            // enabled it is always true.
            _shouldRestoreUserInputService |= (UserInputService.Enabled || (_modalViewStack.Any() && !_viewStack.Any()));
            // The HUD counts as shown only when the normal view stack has entries and the modal
            // stack is empty.
            _hudControllerShown = !_modalViewStack.Any() && _viewStack.Any();
            MapController.ProcessConnectionLost();
            ParticleGeneratorService.Deactivate();
            _animateTexturesService.Disable();
            if (_shouldRestoreUserInputService)
            {
                UserInputService.Disable();
                PlayerController.Enabled = false;
                UserInputService.EscapePressed -= UserInputServiceOnEscapePressed;
            }
            PlayerController.Stop();
        }

        /// <summary>
        /// Initializes the player for this game type before filling the inventory; a null inventory
        /// leads to a hotbar-only init.
        /// </summary>
        protected void InitializePlayerInventory(pInventory inventory, List<int> hotbar)
        {
            PlayerController.Initialize(Type);
            InitInventory(hotbar, inventory?.item_stacks);
        }

        /// <summary>
        /// Enabling turns input on before showing the HUD; disabling closes the HUD before input
        /// goes off. It is used to hide and restore controls around screenshots and Facebook
        /// dialogs.
        /// </summary>
        protected void SetControlsState(bool state)
        {
            if (state)
            {
                UserInputService.Enable();
                HUDController.Show(false);
            }
            else
            {
                HUDController.Close();
                UserInputService.Disable();
            }
        }

        /// <summary>
        /// A sky light change relights every pooled entity and rechecks the light level of the held
        /// item.
        /// </summary>
        private void EnvironmentControllerOnSkyLightLevelChanged()
        {
            UpdateEntityLight();
            PlayerController.CheckCurrentItemLightLevelChanged();
        }

        /// <summary>
        /// Resets a recording the HUD had already started, forgets the pending share action,
        /// restores the controls and detaches all three login handlers.
        /// </summary>
        private void FacebookServiceOnFacebookLoginFailed()
        {
            if (_mediaShareService.InitiatedMediaShareAction == MediaShareAction.StartRecording)
            {
                HUDController.ResetVideoRecording();
            }

            _mediaShareService.InitiatedMediaShareAction = MediaShareAction.None;
            SetControlsState(true);

            _facebookService.FacebookLoginSucceeded -= FacebookServiceOnFacebookLoginSucceeded;
            _facebookService.FacebookLoginFailed -= FacebookServiceOnFacebookLoginFailed;
            _facebookService.FacebookAlreadyLogin -= FacebookServiceOnFacebookLoginSucceeded;
        }

        private void HUDControllerOnChatMessageSent(string message)
        {
            ProcessActionService.ChatAction(message);
        }

        /// <summary>
        /// For a screenshot: when logged in with publish permission it shoots at once. When logged
        /// in without permission it hides the controls and asks for permission. When not logged in
        /// it stores the action and shows the without-Facebook dialog, continued in
        /// MediaShareActionWithoutFacebookDialogOnClosed. Recording needs only a login, stopping
        /// passes the player's chunk, and any other value throws.
        /// </summary>
        private void HUDControllerOnMediaShareActionPerformed(MediaShareAction mediaShareAction)
        {
            switch (mediaShareAction)
            {
                case MediaShareAction.TakeScreenshot:

                    if (_facebookService.IsLoggedIn)
                    {
                        if (_facebookService.IsPublishPermissionsGranted)
                        {
                            _mediaShareService.TakeScreenshot();
                        }
                        else
                        {
                            SetControlsState(false);
                            _facebookService.PublishPermissionGranted += FacebookServiceOnPublishPermissionGranted;
                            _facebookService.CallFacebookLoginForPublish();
                        }
                    }
                    else
                    {
                        _mediaShareService.InitiatedMediaShareAction = MediaShareAction.TakeScreenshot;
                        SetControlsState(false);
                        WindowsService.DialogWindowController.Closed += MediaShareActionWithoutFacebookDialogOnClosed;
                        WindowsService.DialogWindowController.ShowShareScreenshotWithoutFacebookDialog();
                    }

                    break;
                case MediaShareAction.StartRecording:

                    if (_facebookService.IsLoggedIn)
                    {
                        _mediaShareService.StartRecordingVideo();
                    }
                    else
                    {
                        _mediaShareService.InitiatedMediaShareAction = MediaShareAction.StartRecording;
                        SetControlsState(false);
                        WindowsService.DialogWindowController.Closed += MediaShareActionWithoutFacebookDialogOnClosed;
                        WindowsService.DialogWindowController.ShowRecordingVideoWithoutFacebookDialog();
                    }

                    break;
                case MediaShareAction.StopRecording:
                    _mediaShareService.StopRecordingVideo(PlayerController.ChunkPosition);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("mediaShareAction");
            }
        }

        /// <summary>
        /// One-shot handler. When permission is granted it takes the screenshot, and the controls
        /// return through ScreenshotTaken; when refused, the controls are restored right here.
        /// </summary>
        private void FacebookServiceOnPublishPermissionGranted(bool value)
        {
            _facebookService.PublishPermissionGranted -= FacebookServiceOnPublishPermissionGranted;

            if (value)
            {
                _mediaShareService.TakeScreenshot();
            }
            else
            {
                SetControlsState(true);
            }
        }
        
        /// <summary>
        /// In an owned room belonging to someone else, the like dialog is shown first and leaving
        /// waits until it closes; otherwise the game is left at once.
        /// </summary>
        protected virtual void HUDControllerOnQuitMenuItemPressed()
        {
            if (_room.IsOwnedRoom() && _room.owner_id != Account.PlayerId)
            {
                WindowsService.DialogWindowController.ShowLikeRoomDialog();
                WindowsService.DialogWindowController.Closed += LikeRoomDialogWindowControllerOnClosed;
            }
            else
            {
                LeaveGame();
            }
        }

        /// <summary>
        /// Positive sends a like for the room, Negative does nothing, and any other button is
        /// logged; the game is left in every case.
        /// </summary>
        private void LikeRoomDialogWindowControllerOnClosed(WindowButtonType windowButtonType)
        {
            WindowsService.DialogWindowController.Closed -= LikeRoomDialogWindowControllerOnClosed;

            if (_room == null)
            {
                SLogger.Log(SLogger.LogComponents.OwnedRooms, () => "This can't happen: _roomId.HasValue == false");
            }
            else
            {
                switch (windowButtonType)
                {
                    case WindowButtonType.Positive:
                        ProcessActionService.LikeRoomAction(_room.id);
                        break;
                    case WindowButtonType.Negative:
                        break;
                    default:
                        SLogger.LogException(new ArgumentOutOfRangeException("windowButtonType", windowButtonType, null));
                        break;
                }
            }

            LeaveGame();
        }

        /// <summary>
        /// Subscribed once the HUD is ready. Opening the main views disables input and stops the
        /// player; closing them enables input again.
        /// </summary>
        private void HudControllerOnMainViewsStateChanged(bool state)
        {
            if (state)
            {
                UserInputService.Enable();
            }
            else
            {
                UserInputService.Disable();
                PlayerController.Stop();
            }
        }

        /// <summary>
        /// A hidden HUD also hides the entity, environment, particle, hand-item and chunklet
        /// renderers and stops particles. The state is remembered for recovery after a network
        /// error.
        /// </summary>
        protected virtual void HUDControllerOnStateChanged(bool state)
        {
            EntityPoolService.EnableEntityRenderers(state);
            _hudControllerShown = state;
            EnvironmentController.EnableEnvironmentRenderers(state);
            ParticleGeneratorService.EnableRenderers(state);
            PlayerController.SetHandItemVisible(state);

            if(state)
            {
                ParticleGeneratorService.Activate();
            }
            else
            {
                ParticleGeneratorService.Deactivate();
            }

            MapController.EnableChunkletsRenderer(state);
        }

        private void HUDControllerOnTeleportToPlayer(long playerId)
        {
            TeleportToPlayer(playerId);
        }

        private void HUDControllerOnRequestPlayersList()
        {
            ProcessActionService.ListPlayersAction();
        }

        /// <summary>
        /// Wraps the request in LastTeleportAction so TeleportServiceOnTeleportFailed can replay
        /// it. The closure captures playerId and resets IgnoreTimeLimit after each call, so the
        /// override lasts for one request.
        /// </summary>
        private void TeleportToPlayer(long playerId)
        {
            LastTeleportAction =
                () =>
                {
                    TeleportService.TeleportToPlayer(playerId, IgnoreTimeLimit);
                    ConnectionManager.ProcessSpinnerInterrupt(true);
                    IgnoreTimeLimit = false;
                };
            LastTeleportAction();
        }

        /// <summary>
        /// Re-selecting the current slot does nothing. Otherwise the slot change is sent as
        /// ChangeItem, with an empty pItem for an empty slot, and the hotbar is redrawn.
        /// </summary>
        protected virtual void HudControllerOnToolButtonClicked(IToolButton toolButton, bool hotbarClicked)
        {
            if (PlayerController.CurrentItemSlot == toolButton.Index)
            {
                return;
            }

            PlayerController.SetCurrentItemSlot(toolButton.Index, hotbarClicked);
            ProcessActionService.HandAction(ActionType.ChangeItem, toolButton.ItemStack == null ? new pItem() : toolButton.ItemStack.ToPItem());
            HUDController.UpdateHotBar(toolButton.Index, true);
        }

        /// <summary>
        /// Stops the player when input turns off, and unloads unused assets on every state change.
        /// </summary>
        protected virtual void HudControllerOnUserInputStateChanged(bool state)
        {
            if (!state)
            {
                PlayerController.Stop();
            }
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Builds an item array indexed like the server's stack list; entries whose item type is 0
        /// stay null as empty slots. The stack size is cast to byte, so sizes above 255 wrap: 300
        /// becomes 44. A null list initializes only the hotbar.
        /// </summary>
        protected void InitInventory(List<int> hotbar, List<pItemStack> itemStacks = null)
        {
            if (itemStacks != null)
            {
                var items = new ItemStack[itemStacks.Count];
                for (int i = 0; i < itemStacks.Count; i++)
                {
                    if (itemStacks[i].item.type != 0)
                    {
                        items[i] = ItemStackFactory.CreateItemStack(itemStacks[i].item.type, (byte)itemStacks[i].size,
                            itemStacks[i].item.metadata, itemStacks[i].item.rgb);
                    }
                }
                PlayerController.InventoryController.Init(hotbar, items);
            }
            else
            {
                PlayerController.InventoryController.Init(hotbar);
            }
        }

        /// <summary>
        /// Closing the failed-join message is the way out: the progress bar closes without running
        /// its leave handler, and the game quits.
        /// </summary>
        private void JoinMapFailedMessageWindowControllerOnClosed()
        {
            WindowsService.MessageWindowController.Closed -= JoinMapFailedMessageWindowControllerOnClosed;
            ProgressBarController.Closed -= ProgressBarControllerOnClosed;
            ProgressBarController.Close(false);
            Quit();
        }

        /// <summary>
        /// Flags input for restoring, disables the player and then leaves the map.
        /// </summary>
        protected virtual void LeaveGame()
        {
            ShowSpinner();
            _shouldRestoreUserInputService = true;
            PlayerController.Enabled = false;
            LeavingMap();
        }

        /// <summary>
        /// Leaves the same way LeaveGame does and then raises GoToCreative for the owner.
        /// </summary>
        protected void GoToCreativeMode()
        {
            LeaveGame();
            OnGoToCreative();
        }

        /// <summary>
        /// Shows a main-menu fullscreen ad while leaving.
        /// </summary>
        protected virtual void LeavingMap()
        {
            MapController.LeaveMap(false);
            Account.MapJoined = false;
            _adsManager.ShowFullscreenAd(LocationType.MainMenu, false);
        }

        protected virtual void ShowSpinner()
        {
            SpinnerController.Show(WaitingType.Connecting, 3, SpinnerPriority.None);
        }

        /// <summary>
        /// Ignores partial load states and stays subscribed; on AllChunkLoaded it unsubscribes and
        /// relights the entities once.
        /// </summary>
        private void MapControllerOnAllRequestedChunksLoaded(TeleportChunkLoadState teleportChunkLoadState)
        {
            if (teleportChunkLoadState != TeleportChunkLoadState.AllChunkLoaded)
            {
                return;
            }
            MapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoaded;
            UpdateEntityLight();
        }

        /// <summary>
        /// Runs after a session restore once all chunks are back. It rebuilds chunklets, then on
        /// the main thread closes the spinner and, if still on a map, clears modal views and ends
        /// any held hand action. Input disabled by the network error is restored, and the HUD shown
        /// if it was hidden. Otherwise, while chunks are still building, the progress bar returns
        /// at 95 with its leave handler.
        /// </summary>
        protected virtual void MapControllerOnAllRequestedChunksLoadedAfterRestoreSession(
            TeleportChunkLoadState teleportChunkLoadState)
        {
            if (teleportChunkLoadState != TeleportChunkLoadState.AllChunkLoaded)
            {
                return;
            }

            MapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoadedAfterRestoreSession;

            MapController.RebuildChunklets();
            ThreadController.AddTaskToMainThread(() =>
            {
                SpinnerController.Close(SpinnerPriority.None);

                // MapJoined may have been cleared while the restore was pending, by LeaveGame or
                // QuitGame; in that case only the spinner is closed.
                if (!Account.MapJoined)
                {
                    return;
                }

                _modalViewStack.Clear();

                ProcessActionService.HandAction(ActionType.HoldFinish);
                if (_shouldRestoreUserInputService)
                {
                    if (!_hudControllerShown)
                    {
                        HUDController.Show(false);
                    }
                    UserInputService.Enable();
                    PlayerController.Enabled = true;
                    _shouldRestoreUserInputService = false;
                    UserInputService.EscapePressed += UserInputServiceOnEscapePressed;
                }
                else if (!MapController.IsAllChunksBuilt())
                {
                    ProgressBarController.Closed += ProgressBarControllerOnClosed;
                    ProgressBarController.Show();
                    ProgressBarController.EnableBackButton();
                    ProgressBarController.SetProgress(95);
                }
                EnvironmentController.ChangeEnvironmentByTransform(PlayerController.Head);
            }, false, Planet.Enums.Thread.TaskType.Default);
        }

        /// <summary>
        /// Relights the entities in the rebuilt chunklet. When it is the chunklet the player stands
        /// in, the held item's light is rechecked as well.
        /// </summary>
        private void MapControllerOnChunkletBuilt(Vector3i position)
        {
            EntityPoolService.UpdateEntityLight(position);
            if(Chunklet.ToChunkletPosition(PlayerController.Position3I).Equals(position))
            {
                PlayerController.CheckCurrentItemLightLevelChanged();
            }
        }

        /// <summary>
        /// Queued as a BuildChunklet task, so Release can discard pending checks with
        /// ThreadController.Clear.
        /// </summary>
        private void MapControllerOnVisibleStateChanged(Vector3i position, bool isShown)
        {
            ThreadController.AddTaskToMainThread(() => 
            {
                EntityPoolService.CheckVisibilityEntity(position, isShown);
            }, false, Planet.Enums.Thread.TaskType.BuildChunklet);
        }

        /// <summary>
        /// One-shot handler. The ongoing chunklet, sky-light and visibility handlers are attached
        /// only after the initial build, and the sky-light handler runs once to sync the lighting.
        /// It sets the initial-build half of the gate, tries to finish loading and resumes time.
        /// </summary>
        protected virtual void MapControllerOnInitialBuildChunksCompleted()
        {
            MapController.ChunkletBuilt += MapControllerOnChunkletBuilt;
            EnvironmentController.SkyLightLevelChanged += EnvironmentControllerOnSkyLightLevelChanged;
            MapController.VisibleStateChanged += MapControllerOnVisibleStateChanged;

            MapController.InitialBuildChunksCompleted -= MapControllerOnInitialBuildChunksCompleted;

            EnvironmentControllerOnSkyLightLevelChanged();

            _allInitialChunksLoaded = true;
            FinishInitialBuild();
            ToolsService.TimeController.ResumeTime();
        }

        /// <summary>
        /// Finishes loading only when the initial build is done and no displayed ad is still open.
        /// Build completion and ad dismissal both call it, so whichever comes last proceeds.
        /// Example: an ad appears and sets _waitForAdsClosed; the build completes and this returns;
        /// dismissal sets _isAdsClosed and the second call passes. The chat handlers are attached
        /// only at this point.
        /// </summary>
        protected virtual void FinishInitialBuild()
        {
            if (IsNotInitialChunksLoadedAdsClosed())
            {
                return;
            }

            SLogger.Log(SLogger.LogComponents.Teleport, () => "FinishInitialBuild: _waitForAdsShown = false");
            _isAdsClosed = false;
            _waitForAdsClosed = false;
            _waitForAdsShown = false;
            ThreadController.AddTaskToMainThread(() =>
            {
                HUDController.Show(true);
                UserInputService.ShowView();
                // The game listener replaces the menu listener that the constructor left active.
                _audioListenerService.SwitchToGameListener();
                ProcessEventService.ChatMessageReceived += ProcessEventServiceOnChatMessageReceived;
                ProcessEventService.ChatFailedEventReceived += ProcessEventServiceOnChatFailedEventReceived;
                EnvironmentController.ChangeEnvironmentByTransform(PlayerController.Head);
                UpdatePositionInfo(PlayerController.ChunkPosition, PlayerController.PlayerDirectionYaw,
                    Chunk.ToLocalPosition(PlayerController.Position), true);
            }, false, Planet.Enums.Thread.TaskType.Default);
        }

        /// <summary>
        /// MapController reports progress as a change that is added to the bar's current value.
        /// </summary>
        private void MapControllerOnProgressBarValueChanged(int diff)
        {
            ProgressBarController.ChangeProgress(diff);
        }

        /// <summary>
        /// Positive starts a Facebook login whose handlers resume or cancel the stored action.
        /// Negative or Neutral drops the action and restores the controls, and any other value
        /// throws.
        /// </summary>
        private void MediaShareActionWithoutFacebookDialogOnClosed(WindowButtonType windowButtonType)
        {
            WindowsService.DialogWindowController.Closed -= MediaShareActionWithoutFacebookDialogOnClosed;
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    _facebookService.FacebookLoginSucceeded += FacebookServiceOnFacebookLoginSucceeded;
                    _facebookService.FacebookLoginFailed += FacebookServiceOnFacebookLoginFailed;
                    _facebookService.FacebookAlreadyLogin += FacebookServiceOnFacebookLoginSucceeded;
                    _facebookService.Login();
                    break;
                case WindowButtonType.Negative:
                case WindowButtonType.Neutral:
                    _mediaShareService.InitiatedMediaShareAction = MediaShareAction.None;
                    SetControlsState(true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType");
            }
        }

        /// <summary>
        /// The controls go off before capture and come back in MediaShareServiceOnScreenshotTaken.
        /// </summary>
        private void MediaShareServiceOnPrepareForScreenshotTaken()
        {
            SetControlsState(false);
        }

        /// <summary>
        /// When sharing with publish permission, it posts the texture and closes the post window.
        /// Without permission it asks for a publish login and returns with the controls still
        /// hidden. With no sharing, or after posting, the controls come back and unused assets are
        /// unloaded.
        /// </summary>
        private void MediaShareServiceOnScreenshotTaken(string message, Texture2D texture, bool share)
        {
            if (share)
            {
                if (_facebookService.IsPublishPermissionsGranted)
                {
                    _facebookService.PostScreenshotToFacebook(texture, message);
                }
                else
                {
                    _facebookService.CallFacebookLoginForPublish();
                    return;
                }

                _mediaShareService.ClosePostScreenshotWindow();
            }

            SetControlsState(true);
            Resources.UnloadUnusedAssets();
        }

        private void ResetTeleportAction()
        {
            IgnoreTimeLimit = false;
            LastTeleportAction = null;
        }

        /// <summary>
        /// Closes the progress bar without running its leave-and-disconnect handler.
        /// </summary>
        private void OnRestoreSessionFailed(ActionError error)
        {
            ProgressBarController.Closed -= ProgressBarControllerOnClosed;
            ProgressBarController.Close(false);
        }

        /// <summary>
        /// Runs alongside ProcessEventServiceOnRestoreSessionSucceeded when that handler is also
        /// subscribed; it passes true to the progress bar's escape handling.
        /// </summary>
        protected virtual void OnRestoreSessionSucceeded(pUserAccount userAccountInfo, bool isOnMap,
            long sessionSecret)
        {
            ProgressBarController.ProcessEscapePress(true);
        }

        /// <summary>
        /// Dumps the map state into the report, then resyncs the chunk list to the server's
        /// positions, passing false as the second argument.
        /// </summary>
        private void ProcessEventServiceOnSubscribeChunksFailed(ActionError actionError,
            List<pChunkPosition> pChunkPositions)
        {
            MapController.DumpMapStateToReport();
            MapController.SyncChunkPositions(pChunkPositions, false);
        }

        /// <summary>
        /// Applies only the options whose flags are set in optionsItemType. The third-person
        /// distance and FPS recording are applied on every call, whatever the flags. A camera-mode
        /// switch also updates nickname visibility, the arrow's tracked body and the game audio
        /// listener.
        /// </summary>
        protected virtual void HUDControllerOnOptionsWindowClosed(OptionsItemType optionsItemType)
        {
            if (optionsItemType.HasFlag(OptionsItemType.EnableThirdPersonCamera))
            {
                var mode = OptionsService.Options.EnableThirdPersonCamera
                    ? PlayerViewMode.ThirdPersonMode
                    : PlayerViewMode.FirstPersonMode;
                // The second argument is true only for Creative sessions.
                PlayerController.SetCameraMode(mode, Type == GameType.Creative);
                EntityPoolService.CheckVisibilityNicknameViaHUD(mode != PlayerViewMode.ThirdPersonMode,
                    PlayerController.Camera.Transform);

                if (_directionArrowController != null && _directionArrowController.IsShown)
                {
                    _directionArrowController.UpdatePlayerTransform(PlayerController.Body);
                }

                _audioListenerService.SetGameAudioListener(PlayerController.AudioListener);
            }
            // Reapplies the environment settings and re-evaluates the camera and eye environments
            // from the blocks they are in.
            if(optionsItemType.HasFlag(OptionsItemType.DisableNight) || optionsItemType.HasFlag(OptionsItemType.EnableClouds) || optionsItemType.HasFlag(OptionsItemType.FancyGraphics))
            {
                EnvironmentController.UpdateSettings();
                EnvironmentController.ChangeCameraEnvironment(Map.GetBlockData(Vector3i.Unity2MapPosition(PlayerController.Camera.Position)).Id, true);
                EnvironmentController.ChangeEnvironmentByBlockId(Map.GetBlockData(Vector3i.Unity2MapPosition(PlayerController.EyePosition)).Id, true);
            }
            if (optionsItemType.HasFlag(OptionsItemType.FancyGraphics))
            {
                MapController.RebuildChunklets();
            }
            if (optionsItemType.HasFlag(OptionsItemType.ViewDistance))
            {
                ChangeViewDistance();
            }
            if (optionsItemType.HasFlag(OptionsItemType.EnableAutoHighlightMyChunks))
            {
                MapController.CheckWhetherNearbyChunksAreMine();
            }
            if(optionsItemType.HasFlag(OptionsItemType.HorizontalMovementMode))
            {
                PlayerController.SetHorizontalMovementMode();
            }
            if (OptionsService.Options.EnableThirdPersonCamera)
            {
                PlayerController.SetThirdCameraDistance(OptionsService.Options.ThirdPersonCameraDistance);
            }

            // A positive interval starts FPS recording; zero or less stops it.
            if (OptionsService.Options.AverageFPSInterval > 0)
            {
                AverageFps.StartRecord();
            }
            else
            {
                AverageFps.StopRecord();
            }

            // Any texture-pack flag reloads the atlas, the animated skins, the held item's model
            // and the material for block effects.
            if (optionsItemType.HasFlag(OptionsItemType.DefaultTexture) ||
                optionsItemType.HasFlag(OptionsItemType.MedievalTexture) ||
                optionsItemType.HasFlag(OptionsItemType.ModernTexture) ||
                optionsItemType.HasFlag(OptionsItemType.TechnologyTexture) ||
                optionsItemType.HasFlag(OptionsItemType.TronTexture))
            {
                _atlasResources.SetTexturePack(OptionsService.Options.TexturePack);
                _animateTexturesService.UpdateSkin();
                PlayerController.InitializeCurrentItem(PlayerController.CurrentItemSlot, false, true);
                BlockInteractionController.UpdateBlockSfxMaterial(_atlasResources.TransparentAtlas.Material);
            }

            if (optionsItemType.HasFlag(OptionsItemType.EnableShadowProjector))
            {
                EntityPoolService.SetOptionsConditionForShadow(OptionsService.Options.EnableShadowProjector);
                PlayerController.SetOptionsConditionForShadow(OptionsService.Options.EnableShadowProjector);
            }
        }

        /// <summary>
        /// Applies the current look radius, rebuilds the map, then re-evaluates chunk ownership and
        /// the camera environment. Used by the options handler and by RestoreLookRadius.
        /// </summary>
        private void ChangeViewDistance()
        {
            MapController.SetLookRadius(OptionsService.Options.ChunkletLookRadius);
            MapController.Rebuild();
            MapController.CheckWhetherNearbyChunksAreMine();
            EnvironmentController.ChangeCameraEnvironment(Map.GetBlockData(Vector3i.Unity2MapPosition(PlayerController.EyePosition)).Id, true);
        }

        /// <summary>
        /// Looks up the rent status of the given chunk and the map's central chunk, and passes both
        /// to the HUD with the local block position.
        /// </summary>
        protected virtual void UpdatePositionInfo(Vector2i chunkPosition, float yaw, Vector3 localPosition, bool changedBlock = true)
        {
            ChunkRentStatus chunkRentStatus = Map.GetChunk(chunkPosition).RentStatus;
            Vector2i centralMapChunkPosition = Map.CentralChunk;
            SLogger.Log(SLogger.LogComponents.Map, () => "Map.CentralChunk: " + centralMapChunkPosition);

            HUDController.UpdatePositionInfo(yaw, centralMapChunkPosition, chunkPosition, (Vector3i)localPosition, chunkRentStatus);
        }

        protected virtual void PlayerControllerOnCameraPositionChanged(Vector3 position)
        {   
            EnvironmentController.ChangeCameraEnvironment(Map.GetBlockData(Vector3i.Unity2MapPosition(PlayerController.Camera.Position)).Id, false);
        }

        /// <summary>
        /// Updates the HUD position on every move and changes the environment only when the block
        /// changed. It sends a move action unless the chunk is a stub.
        /// </summary>
        protected virtual void PlayerControllerOnTransformChanged(Vector3 at, float yaw, float pitch, 
            long movedAtTime, bool changedBlock, bool? isLanding, pMovementType? movementType)
        {
            var chunkPosition = Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(at));
            var chunkLocalPosition = Chunk.ToLocalPosition(at);

            UpdatePositionInfo(chunkPosition, yaw, chunkLocalPosition, changedBlock);

            if (changedBlock)
            {
                EnvironmentController.ChangeEnvironmentByTransform(PlayerController.Head);
            }

            if (Map.GetChunk(chunkPosition).IsStub) return;

            // Yaw and pitch are scaled by the constant, rounded and cast to byte: a yaw of 2
            // becomes 81.53 and is sent as 82. In an unchecked context the cast keeps only the low
            // byte of results outside 0 to 255.
            yaw *= 40.76433f;
            pitch *= 40.76433f;

            ProcessActionService.PlayerMoveAction(chunkPosition, chunkLocalPosition, (byte)MathU.RoundToInt(yaw), (byte)MathU.RoundToInt(pitch), movedAtTime, isLanding, movementType, PlayerController.BodyContactsData);
        }

        /// <summary>
        /// A game-state problem reported by the action service ends the session.
        /// </summary>
        private void ProcessActionServiceOnRequiredGameStateProblem()
        {
            Quit();
        }

        /// <summary>
        /// Known chat errors become HUD warnings; unknown ones are only logged.
        /// </summary>
        private void ProcessEventServiceOnChatFailedEventReceived(ActionError actionError)
        {
            string message;
            switch (actionError)
            {
                case ActionError.ChatMessageInvalid:
                    message = LangResources.Errors.InvalidChatMessage;
                    break;
                case ActionError.BadWord:
                    message = LangResources.Errors.BadWord;
                    break;
                default:
                    SLogger.LogError(SLogger.LogComponents.Network, "Uncaught ActionError: " + actionError);
                    return;
            }

            HUDController.AddSystemMessage(message, 
                SystemMessagesType.Warning, MessageSpriteType.None);
        }

        /// <summary>
        /// Incoming messages are dropped while chat is disabled in the options.
        /// </summary>
        private void ProcessEventServiceOnChatMessageReceived(pPlayer pPlayer, string message)
        {
            if (!OptionsService.Options.EnableChat)
            {
                return;
            }

            HUDController.AddChatMessage(
                ChatMessageType.Message,
                pPlayer, 
                pPlayer.user.nickname, 
                message, 
                MessageSpriteType.None,
                pPlayer.user.language);
        }

        /// <summary>
        /// Reports the failure, shows an error window and quits once that window closes.
        /// </summary>
        protected void ProcessEventServiceOnJoinMapFailed(ActionError actionError)
        {
            ProblemReportSender.SendReportAProblem("JoinMapFailed: " + actionError);
            WindowsService.MessageWindowController.ShowEnterRoomFailedErrorMessage();
            WindowsService.MessageWindowController.Closed += JoinMapFailedMessageWindowControllerOnClosed;
        }

        /// <summary>
        /// A room update re-derives the map bounds from the new room.
        /// </summary>
        protected virtual void ProcessEventServiceRoomUpdated(pRoom room)
        {
            InitializeMapController(room);
        }

        private void InitializeMapController(pRoom room)
        {
            MapController.PreCalculateBlockPosArray();
            if (room.map_sizeSpecified)
            {
                // NOTE set bounds of the world map here
                Vector2i origin = ToolsService.CoordinatesOffsetService.ApplyOffset(Vector2i.Zero);
                // map_size gives a square around the offset origin: min is -(size/2) and max is
                // size/2 - 1 on each axis. Size 10 with origin (0,0) gives (-5,-5) to (4,4), ten
                // chunks a side; size 11 gives the same range because of integer division.
                Vector2i min = Vector2i.One * -(room.map_size / 2);
                Vector2i max = Vector2i.One * ((room.map_size / 2) - 1);
                MapController.SetBounds(new Bounds2i(origin + min, origin + max));
            }
            else
            {
                MapController.SetBounds(null);
            }
        }

        /// <summary>
        /// Completes JoinMap. It schedules the loading ad, places the player, initializes the map
        /// with MaxChunkletRadius and subscribes input and server events. It hooks a one-time
        /// entity relight for the first full load and starts the environment clock at the server
        /// tick. Two analytics events record control and graphics options, and the back button is
        /// enabled through the delayed launcher.
        /// </summary>
        protected virtual void ProcessEventServiceOnJoinMapSucceeded(pPlayer pPlayer, long tick)
        {
            Account.MapJoined = true;
            EntityPoolService.Initialize();

            // Scheduled before the map starts loading; the deferred action does not show the ad if
            // the initial build finishes first.
            ScheduleShowFullscreenAd();
            InitializePlayerMapPosition(pPlayer.position);
            MapController.Initialize(pPlayer.position, OptionsService.Options.MaxChunkletRadius);
            MapController.SetSpawnZoneHighlightingEnabled(SpawnZoneHighlightingEnabled);
            Subscribe();

            MapController.AllRequestedChunksLoaded += MapControllerOnAllRequestedChunksLoaded;
            PlayerController.SetMinTimeBetweenMoveActionInMilliseconds(
                ToolsService.SetupProtocolSettings.MinTimeBetweenMoveAction);
            EnvironmentController.Init(tick);
            EnvironmentController.Enable(PlayerController.Head, PlayerController.Camera);

            string eventName = "JoinMap";
            var dict = new Dictionary<string, string>
            {
                {"InvertYAxis", OptionsService.Options.InvertYAxis.ToString()},
                {"IsLeftHandedMode", OptionsService.Options.IsLeftHandedMode.ToString()},
                {"IsSplitControlMode", OptionsService.Options.IsSplitControlMode.ToString()},
                {"HideMovePad", OptionsService.Options.HideMovePad.ToString()},
                {"Skin", OptionsService.Options.Skin.ToString()}
            };

            AnalyticsWrapper.LogEventWithParameters(eventName, dict);

            string name = "JoinMapGraphicsOption";
            dict = new Dictionary<string, string>
            {
                {"EnableClouds", OptionsService.Options.EnableClouds.ToString()},
                {"ChunkletLookRadius", OptionsService.Options.ChunkletLookRadius.ToString()},
                {"DisableNight", OptionsService.Options.DisableNight.ToString()},
                {"FieldOfView", OptionsService.Options.FieldOfView.ToString()},
                {"TexturePack", OptionsService.Options.TexturePack.ToString()},
            };
            AnalyticsWrapper.LogEventWithParameters(name, dict);

            DelayedStartLauncher.PerformAction(() => ProgressBarController.EnableBackButton());
        }

        /// <summary>
        /// Restores the OnMap state, places the player and restarts the environment, then
        /// resubscribes chunks when SubscribeNeeded allows it.
        /// </summary>
        protected virtual void ProcessEventServiceOnMapRejoined(pPlayer playerInfo, List<pChunkPosition> pChunkPositions, long tick)
        {
            ProcessActionService.SetGameState(GameState.OnMap);

            InitializePlayerMapPosition(playerInfo.position);
            EnvironmentController.Init(tick);
            EnvironmentController.Enable(PlayerController.Head, PlayerController.Camera);

            if (SubscribeNeeded)
            {
                SubscribeChunksAfterRejoin(pChunkPositions);
            }
        }

        /// <summary>
        /// During a teleport the subscribe is forced, and its callback attaches the teleport's
        /// chunk-load handler. In every case the chunk list is synced to the server's, passing
        /// true.
        /// </summary>
        private void SubscribeChunksAfterRejoin(List<pChunkPosition> pChunkPositions)
        {
            if (TeleportService.IsTeleporting)
            {
                TeleportService.ForceSubscribe(
                    () => TeleportService.AllRequestedChunksLoaded += TeleportServiceOnAllRequestedChunksLoaded);
            }
            MapController.SyncChunkPositions(pChunkPositions, true);
        }

        /// <summary>
        /// Applies the block change, refreshes the camera and plays the build animation for the
        /// player who made the change.
        /// </summary>
        protected virtual void ProcessEventServiceOnModifiedBlock(BlockInfo blockInfo, long playerId)
        {
            _blocksProcessService.ProcessModifiedBlockEvent(blockInfo);
            PlayerController.UpdateCamera();
            EntityPoolService.PlayBuildAnimation(playerId);
        }

        /// <summary>
        /// A chunk stays locked while bulk updates run and is unlocked when isStopped arrives.
        /// </summary>
        private void ProcessEventServiceOnBulkBlockUpdates(pChunkPosition chunkPosition, bool isStopped)
        {
            _blocksProcessService.UpdateListOfLockedChunks(new Vector2i(chunkPosition.x, chunkPosition.z), !isStopped);
        }

        private void ProcessEventServiceOnNotificationMessage(string message)
        {
            HUDController.ShowServerMessage(message);
        }

        /// <summary>
        /// A rejected move puts the player back at the server's position.
        /// </summary>
        private void ProcessEventServiceOnPlayerMoveFailedReceived(pMapPosition pMapPosition)
        {
            InitializePlayerMapPosition(pMapPosition);
        }

        /// <summary>
        /// Converts the server position to world space, applies pitch and yaw, and syncs the input
        /// service's rotation to the new head rotation.
        /// </summary>
        protected void InitializePlayerMapPosition(pMapPosition pMapPosition)
        {
            PlayerController.SetPosition(Chunk.ToWorldPosition(pMapPosition));
            PlayerController.SetRotation(pMapPosition.pitch, pMapPosition.yaw);
            UserInputService.InitializeRotationAngle(PlayerController.HeadRotation);
        }

        /// <summary>
        /// Chunk subscriptions waiting on the player are synced once and then cleared so they are
        /// not sent again.
        /// </summary>
        private void ProcessEventServiceOnPositionChangedEventReceived(pMapPosition pMapPosition)
        {
            InitializePlayerMapPosition(pMapPosition);
            if (PlayerController.SubscribeChunks != null)
            {
                MapController.SyncChunkPositions(PlayerController.SubscribeChunks, true);
                PlayerController.SubscribeChunks = null;
            }
        }

        private void ProcessEventServiceOnPlayerListEvent(List<pPlayer> pPlayers)
        {
            HUDController.UpdatePlayers(pPlayers);
        }

        /// <summary>
        /// Maps known put-block errors to HUD warnings. Any error not listed leaves the message
        /// empty and is sent as a problem report instead.
        /// </summary>
        protected void ProcessEventServiceOnPutBlockFailedEvent(ActionError actionError)
        {
            string message = string.Empty;
            switch (actionError)
            {
                case ActionError.Internal:
                case ActionError.BlockLocked:
                    message = LangResources.ActionErrors.PutBlockFailed;
                    break;
                case ActionError.PutBlockDistanceExceeded:
                    message = LangResources.ActionErrors.PutBlockDistanceExceeded;
                    break;
                case ActionError.SpawnZoneRestriction:
                    message = LangResources.ActionErrors.SpawnZoneRestriction;
                    break;
                case ActionError.InvalidBlockIndex:
                    message = LangResources.ActionErrors.InvalidBlockIndex;
                    break;
                case ActionError.InvalidBlockType:
                    message = LangResources.ActionErrors.InvalidBlockType;
                    break;
                case ActionError.InvalidBlockPutData:
                    message = LangResources.ActionErrors.InvalidBlockData;
                    break;
                case ActionError.BasementNotSpecified:
                    message = LangResources.ActionErrors.BasementNotSpecified;
                    break;
                case ActionError.IllegalBlockPosition:
                    message = LangResources.ActionErrors.IllegalBlockPosition;
                    break;
                case ActionError.IllegalBasement:
                    message = LangResources.ActionErrors.IllegalBasement;
                    break;
                case ActionError.BlockReplacement:
                    message = LangResources.ActionErrors.BlockReplacement;
                    break;
                case ActionError.ImmutableBlock:
                    message = LangResources.ActionErrors.ImmutableBlock;
                    break;
                case ActionError.NoSubscribedChunk:
                    message = LangResources.ActionErrors.NonsubscribedChunk;
                    break;
                case ActionError.UserNotLoggedIn:
                    message = LangResources.ActionErrors.UserNotLoggedIn;
                    break;
                case ActionError.PrivateChunkPutBlockRestriction:
                    message = LangResources.ActionErrors.PrivateChunkPutBlockRestriction;
                    break;
            }
            if (string.IsNullOrEmpty(message))
            {
                ProblemReportSender.SendReportAProblem("PutBlockFailedEvent: " + actionError);
            }
            else
            {
                HUDController.AddSystemMessage(
                    message,
                    SystemMessagesType.Warning, MessageSpriteType.None);
            }
        }

        /// <summary>
        /// When the player is not on a map, it quits without the progress-bar leave handler.
        /// Otherwise it restarts particles and animated textures, waits for chunks through the
        /// after-restore handler, and shows a teleporting or connecting spinner.
        /// </summary>
        protected void ProcessEventServiceOnRestoreSessionSucceeded(pUserAccount userAccountInfo, bool isOnMap, long sessionSecret)
        {
            _audioController.Enabled = true;
            if (!isOnMap)
            {
                ProgressBarController.Closed -= ProgressBarControllerOnClosed;
                Quit();
                return;
            }
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            ParticleGeneratorService.Activate();
            _animateTexturesService.Enable();
            MapController.AllRequestedChunksLoaded += MapControllerOnAllRequestedChunksLoadedAfterRestoreSession;
            SpinnerController.Show(TeleportService.IsTeleporting ? WaitingType.Teleporting : WaitingType.Connecting, 3, SpinnerPriority.None);
            PlayerController.SetMinTimeBetweenMoveActionInMilliseconds(ToolsService.SetupProtocolSettings.MinTimeBetweenMoveAction);
        }

        /// <summary>
        /// Each tick update resyncs the environment clock.
        /// </summary>
        private void ProcessEventServiceOnUpdateTickEventReceived(long tick)
        {
            EnvironmentController.Init(tick);
        }

        /// <summary>
        /// One-shot handler. It leaves the map, with MapJoined as LeaveMap's argument, drops queued
        /// Connection tasks such as a forced disconnect from MapControllerOnMaxChunksCountExceeded,
        /// and then disconnects gracefully.
        /// </summary>
        private void ProgressBarControllerOnClosed()
        {
            ProgressBarController.Closed -= ProgressBarControllerOnClosed;
            MapController.LeaveMap(Account.MapJoined);
            ThreadController.Clear(Planet.Enums.Thread.TaskType.Connection);
            ProcessGracefulDisconnect();
        }

        /// <summary>
        /// Shows the connecting spinner while the graceful disconnect runs.
        /// </summary>
        protected virtual void ProcessGracefulDisconnect()
        {
            ConnectionManager.GracefulDisconnect();
            SpinnerController.Show(WaitingType.Connecting, 3, SpinnerPriority.None);
        }

        public event Action<GameType> GameQuit;

        /// <summary>
        /// Tears the session down first, then raises GameQuit with the game type.
        /// </summary>
        protected void Quit()
        {
            QuitGame();
            OnGameQuit();
        }

        /// <summary>
        /// Does nothing once released. It destroys the map, stops digging, disables the player,
        /// clears the views, and closes the progress bar without its handler and the HUD. It then
        /// switches back to the menu listener, moves OnMap to MainMenu, restores screen sleep,
        /// saves options, closes the arrow and unloads skin textures.
        /// </summary>
        public void QuitGame()
        {
            SLogger.LogToReport(SLogger.LogComponents.Messages, $"Quit game: [released: {_released}; \n {new StackTrace().Dump()}]");
            if (_released)
            {
                return;
            }
            MapController.Destroy();
            _audioController.Enabled = true;
            _adsManager.HideAllBannerAds();
            StopDig();
            PlayerController.Enabled = false;
            ClearViewStacks();
            ProgressBarController.Closed -= ProgressBarControllerOnClosed;
            ProgressBarController.Close(false);
            HUDController.Close();
            HUDController.ClearChatMessages();
            EnvironmentController.Disable();

            _audioListenerService.SwitchToMenuListener();
            if (ProcessActionService.CheckState(GameState.OnMap))
            {
                ProcessActionService.SetGameState(GameState.MainMenu);
            }
            ParticleGeneratorService.Dispose();
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            OptionsService.Save();
            Account.MapJoined = false;

            if (DirectionArrowIsShown)
            {
                _directionArrowController.Close(false);
            }

            ToolsService.CoordinatesOffsetService.Reset();
            _atlasResources.UnloadMobSkinTextures();
            _atlasResources.UnloadPlayerSkinTextures();
        }

        /// <summary>
        /// Does nothing in the base class; Build and DigStart call it when the target chunk is
        /// rented.
        /// </summary>
        protected virtual void ShowModifyRentedChunkRestrictionDialog()
        {
        }

        /// <summary>
        /// Per-join hooks for input, player, map, block and server events, each subscribed once per
        /// join. It also resets the initial-build gate and the ad-closed flag for this join. When
        /// third-person is off, it passes true to the nickname visibility check for the current
        /// camera.
        /// </summary>
        protected virtual void Subscribe()
        {
            UserInputService.EscapePressed += UserInputServiceOnEscapePressed;

            UserInputService.Move += PlayerController.Move;
            UserInputService.SneakModeSet += PlayerController.SetSneakMode;
            UserInputService.Look += PlayerController.Look;
            UserInputService.FlyUp += PlayerController.FlyUp;
            UserInputService.FlyModeSet += UserInputServiceOnFlyModeSet;
            UserInputService.FlyDown += PlayerController.FlyDown;
            UserInputService.DigStart += UserInputServiceOnDigStart;
            UserInputService.Dig += UserInputServiceOnDig;
            // DigStop goes both to the block controller and to the local handler, which sends
            // HoldFinish through StopDig.
            UserInputService.DigStop += BlockInteractionController.DigStop;
            UserInputService.DigStop += UserInputServiceOnDigStop;
            UserInputService.Select += UserInputServiceOnSelect;
            UserInputService.Build += UserInputServiceOnBuild;
            UserInputService.Zoom += UserInputServiceOnZoom;

            PlayerController.TransformChanged += PlayerControllerOnTransformChanged;
            PlayerController.CameraPositionChange += PlayerControllerOnCameraPositionChanged;

            ProcessEventService.BulkBlockUpdates += ProcessEventServiceOnBulkBlockUpdates;
            ProcessEventService.UseBlockFailed += ProcessEventServiceOnUseBlockFailed;
            ProcessEventService.ModifiedBlock += ProcessEventServiceOnModifiedBlock;
            ProcessEventService.SubscribeChunksFailed += ProcessEventServiceOnSubscribeChunksFailed;
            ProcessEventService.PlayerMoveFailedReceived += ProcessEventServiceOnPlayerMoveFailedReceived;
            ProcessEventService.PositionChangedEventReceived += ProcessEventServiceOnPositionChangedEventReceived;
            ProcessEventService.PlayerListEvent += ProcessEventServiceOnPlayerListEvent;

            MapController.InitialBuildChunksCompleted += MapControllerOnInitialBuildChunksCompleted;

            BlockInteractionController.DigFinished += UserInputService.FinishDig;
            BlockInteractionController.DigFinished += BlockInteractionControllerOnDigFinished;
            BlockInteractionController.Selected += BlockInteractionControllerOnSelected;
            BlockInteractionController.DigStarted += BlockInteractionControllerOnDigStarted;

            HUDController.OptionsWindowClosed += HUDControllerOnOptionsWindowClosed;
            HUDController.RequestPlayersList += HUDControllerOnRequestPlayersList;

            ConnectionManager.ConnectingInterrupted += ConnectionManagerOnConnectingInterrupted;

            OptionsService.ChangeSkinSucceeded += OptionsServiceOnChangeSkinSucceeded;

            _adsManager.FullscreenAdDisplayed += AdsManagerOnFullscreenAdDisplayed;
            SubscribeServerEvents();
            _allInitialChunksLoaded = false;
            _isAdsClosed = false;

            if (!OptionsService.Options.EnableThirdPersonCamera)
            {
                EntityPoolService.CheckVisibilityNicknameViaHUD(true, PlayerController.Camera.Transform);
            }
        }

        /// <summary>
        /// Zooming in decrements the third-person distance and zooming out increments it. The
        /// notification shows the distance value from Constants.ThirdCameraDistanceValues, or the
        /// first-person text, and the options handler then reapplies the camera mode and distance.
        /// </summary>
        private void UserInputServiceOnZoom(bool isZoomIn)
        {
            SLogger.Log(SLogger.LogComponents.FingerGestures, () => "UserInputServiceOnZoom - isZoomIn: " + isZoomIn);
            if (isZoomIn)
            {
                OptionsService.DecrementThirdPersonCameraDistance(false);
            }
            else
            {
                OptionsService.IncrementThirdPersonCameraDistance(false);
            }

            string message = OptionsService.Options.EnableThirdPersonCamera
                ? $"{LangResources.Options.ThirdPersonNotification} {Constants.ThirdCameraDistanceValues[OptionsService.Options.ThirdPersonCameraDistance]}"
                : LangResources.Options.FirstPersonNotification;

            TopNotificationService.ShowNotification(message,  TopNotificationSource.None);

            this.HUDControllerOnOptionsWindowClosed(
                OptionsItemType.EnableThirdPersonCamera | OptionsItemType.ThirdPersonCameraDistance);
        }

        /// <summary>
        /// Subscribes the teleport, rejoin, leave-failure, notification, connection-lost and
        /// account events for the joined map; called from Subscribe.
        /// </summary>
        protected virtual void SubscribeServerEvents()
        {
            TeleportService.TeleportSucceeded += TeleportServiceOnTeleportSucceeded;
            TeleportService.TeleportFailed += TeleportServiceOnTeleportFailed;

            ProcessEventService.MapRejoined += ProcessEventServiceOnMapRejoined;
            ProcessEventService.LeaveMapFailed += ProcessEventServiceOnLeaveMapFailed;
            ProcessEventService.NotificationMessage += ProcessEventServiceOnNotificationMessage;
            ConnectionManager.ConnectionLostDialogShown += ConnectionManagerOnConnectionLostDialogShown;

            _accountController.RemoteLogout += AccountControllerOnRemoteLogout;
            _accountController.LoginFailed += AccountControllerOnLoginFailed;
            _accountController.RestoreSessionFailed += AccountControllerOnRestoreSessionFailed;
            ProcessEventService.RestoreSessionSucceeded += ProcessEventServiceOnRestoreSessionSucceeded;
        }

        private void ProcessEventServiceOnUseBlockFailed(ActionError actionError)
        {
            HUDController.AddSystemMessage(
                    LangResources.ActionErrors.UseBlockFailed,
                    SystemMessagesType.Warning, MessageSpriteType.None);
        }

        private void UserInputServiceOnAlphanumericKeyButtonPressed(KeyCode keyCode)
        {
            HUDController.SelectHotbarItem(keyCode);
        }

        private void UserInputServiceOnScrolled(float value)
        {
            HUDController.ScrollChat(value);
        }

        protected virtual void UserInputServiceOnTButtonPressed()
        {
            HUDController.ShowChatWindow();
        }

        private void UserInputServiceOnHButtonPressed()
        {
            HUDController.SetChatMessageWindowState();
        }

        private void UserInputServiceOnCButtonPressed()
        {
            HUDController.ClearChatMessages();
        }

        private void UserInputServiceOnControlButtonPressed(bool state)
        {
            if (state)
            {
                PlayerController.Stop();
            }
        }

        private void UserInputServiceOnEButtonPressed()
        {
            HUDController.ShowInventory();
        }

        protected virtual void UserInputServiceOnF2ButtonPressed()
        {
            HUDController.ToggleStore();
        }

        private void UserInputServiceOnF1ButtonPressed()
        {
            HUDController.ToggleControlsHelp();
        }

        private void UserInputServiceOnEscapePressed()
        {
            HUDController.ProcessEscapePressed();
        }

        /// <summary>
        /// Turns audio back on and re-attaches the escape handler that the network-error handler
        /// removed when input was flagged for restoring. It then quits without the progress-bar
        /// leave handler.
        /// </summary>
        protected virtual void AccountControllerOnRestoreSessionFailed()
        {
            _audioController.Enabled = true;
            if (_shouldRestoreUserInputService)
            {
                UserInputService.EscapePressed += UserInputServiceOnEscapePressed;
            }
            ProgressBarController.Closed -= ProgressBarControllerOnClosed;
            Quit();
        }

        private void OptionsServiceOnChangeSkinSucceeded()
        {
            PlayerController.UpdateSkin();
        }

        protected virtual void ProcessEventServiceOnLeaveMapFailed(ActionError actionError)
        {
            Quit();
        }

        /// <summary>
        /// Ignored unless the game state is OnMap. FirstChunkLoaded subscribes the surrounding
        /// chunks on the main thread. AllChunkLoaded restores a friend-teleport look radius, sets
        /// the teleport half of the gate and tries FinishTeleport. NotAllChunksLoaded and unknown
        /// states throw.
        /// </summary>
        protected virtual void TeleportServiceOnAllRequestedChunksLoaded(
            TeleportChunkLoadState teleportChunkLoadState)
        {
            if (!ProcessActionService.CheckState(GameState.OnMap))
            {
                return;
            }

            switch (teleportChunkLoadState)
            {
                case TeleportChunkLoadState.FirstChunkLoaded:
                    SLogger.Log(SLogger.LogComponents.Teleport, () => "TeleportServiceOnAllRequestedChunksLoaded - FirstChunkLoaded");
                    ThreadController.AddTaskToMainThread(() =>
                    {
                        MapController.SubscribeChunksAfterTeleport();
                    }, false, Planet.Enums.Thread.TaskType.Default);
                    break;
                case TeleportChunkLoadState.AllChunkLoaded:
                    if (TeleportToFriendId != 0)
                    {
                        ThreadController.AddTaskToMainThread(RestoreLookRadius, false, Planet.Enums.Thread.TaskType.Default);
                    }
                    _allChunksLoaded = true;
                    SLogger.Log(SLogger.LogComponents.Teleport, () => "TeleportServiceOnAllRequestedChunksLoaded - AllChunkLoaded");
                    FinishTeleport();
                    break;
                case TeleportChunkLoadState.NotAllChunksLoaded:
                    throw new NotSupportedException("teleportChunkLoadState");
                default:
                    throw new ArgumentOutOfRangeException("teleportChunkLoadState");
            }
        }

        /// <summary>
        /// Proceeds only when all chunks are loaded and no displayed ad is still open. Chunk
        /// completion and ad dismissal both call it, so the later one finishes the teleport.
        /// Example: an ad appears and sets _waitForAdsClosed; chunks load and this returns;
        /// dismissal sets _isAdsClosed and the second call passes.
        /// </summary>
        private void FinishTeleport()
        {
            if (!_allChunksLoaded || (_waitForAdsClosed && !_isAdsClosed))
            {
                return;
            }

            SLogger.Log(SLogger.LogComponents.Teleport, () => "FinishTeleport: _waitForAdsClosed " + _waitForAdsClosed);
            _isAdsClosed = false;
            _waitForAdsClosed = false;
            _waitForAdsShown = false;

            // On the main thread it restores audio and closes the spinner, rebuilds chunklets and
            // enables the player and HUD. It detaches the load handler and finishes the teleport
            // before reporting the player as active.
            ThreadController.AddTaskToMainThread(() => {
                _audioController.Enabled = true;
                ConnectionManager.ProcessSpinnerInterrupt(false);
                SpinnerController.Close(SpinnerPriority.None);
                MapController.RebuildChunklets();
                PlayerController.Enabled = true;
                HUDController.Show(false);
                TeleportService.AllRequestedChunksLoaded -= TeleportServiceOnAllRequestedChunksLoaded;
                TeleportService.FinishTeleport();
                ProcessActionService.PlayerActivatedAction();
            }, false, Planet.Enums.Thread.TaskType.Default);
        }

        /// <summary>
        /// Every failure except ToManyTeleportRequests drops the stored retry.
        /// ToManyTeleportRequests replays the last request with the time limit ignored and returns
        /// early, so the reduced look radius stays for the retry. The other cases show the HUD,
        /// some with a message, and then restore the look radius.
        /// </summary>
        protected virtual void TeleportServiceOnTeleportFailed(ActionError actionError)
        {
            ConnectionManager.ProcessSpinnerInterrupt(false);

            if (actionError != ActionError.ToManyTeleportRequests)
            {
                ResetTeleportAction();
            }

            switch (actionError)
            {
                case ActionError.InvalidPlayerPosition:
                    HUDController.Show(false);
                    TopNotificationService.ShowNotification(LangResources.ActionErrors.InvalidPlayerPosition,  TopNotificationSource.None);
                    break;
                case ActionError.PlayerNotFound:
                    HUDController.Show(false);
                    HUDController.AddSystemMessage(
                        LangResources.ActionErrors.InvalidRequest, 
                        SystemMessagesType.Warning, MessageSpriteType.None);
                    break;
                case ActionError.ToManyTeleportRequests:
                    if (LastTeleportAction == null)
                    {
                        SLogger.LogWarning(SLogger.LogComponents.GUI, () => "Something went wrong - LastTeleportAction is null! This shouldn't happen");
                        HUDController.Show(false);
                    }
                    else
                    {
                        IgnoreTimeLimit = true;
                        LastTeleportAction();
                        return;
                    }
                    break;
                case ActionError.InvalidTeleportPosition:
                    HUDController.Show(false);
                    HUDController.AddSystemMessage(
                        LangResources.ActionErrors.InvalidTeleportPosition, 
                        SystemMessagesType.Warning, MessageSpriteType.None);
                    break;
                case ActionError.IllegalRespawnPosition:
                    HUDController.Show(false);
                    break;
                default:
                    HUDController.Show(false);
                    SLogger.LogError(SLogger.LogComponents.Network, "Uncaught error code: " + actionError);
                    break;
            }
            RestoreLookRadius();
        }

        /// <summary>
        /// Requests the teleport ad, arms the gate, then places the player. The same-chunk check
        /// uses the current offset, taken before any reset. For an unloaded target the offset is
        /// rebuilt around it and bounds carried over: with origin (100,100), bounds
        /// (95,95)-(104,104) become (-5,-5)-(4,4), then (15,15)-(24,24) under a new origin (20,20).
        /// </summary>
        protected virtual void TeleportServiceOnTeleportSucceeded(pMapPosition mapPosition)
        {
            SLogger.Log(SLogger.LogComponents.Teleport, () => "TeleportServiceOnTeleportSucceeded");

            SLogger.Log(SLogger.LogComponents.Teleport, () => "_waitForAdsShown = true");
            _waitForAdsShown = true;
            _allChunksLoaded = false;
            _isAdsClosed = false;
            _adsManager.ShowFullscreenAd(LocationType.Teleport, true);
            ResetTeleportAction();
            MapController.EnableChunkletsRenderer(true);

            ICoordinatesOffsetService coordinatesOffsetService = ToolsService.CoordinatesOffsetService;

            var newChunkPosition = coordinatesOffsetService.ApplyOffset(mapPosition.chunk_position);

            var equals = PlayerController.ChunkPosition == coordinatesOffsetService.ApplyOffset(mapPosition.chunk_position.x, mapPosition.chunk_position.z);

            var chunkIsNotPresent = !Map.IsChunkPresent(new Vector2i(newChunkPosition.x, newChunkPosition.z));

            if (chunkIsNotPresent)
            {
                Bounds2i mapBounds = new Bounds2i(Vector2i.Zero, 0);

                Vector2i currentMapOriginOffset = coordinatesOffsetService.ApplyOffset(Vector2i.Zero);

                if (Map.MapBounds != null)
                {
                    mapBounds = (Bounds2i) Map.MapBounds;

                    mapBounds = new Bounds2i(mapBounds.Min - currentMapOriginOffset,
                        mapBounds.Max - currentMapOriginOffset);
                }

                coordinatesOffsetService.Reset();

                coordinatesOffsetService.Initialize(mapPosition.chunk_position);

                newChunkPosition = coordinatesOffsetService.ApplyOffset(mapPosition.chunk_position);

                if (Map.MapBounds != null)
                {
                    Vector2i mapOffset = coordinatesOffsetService.ApplyOffset(Vector2i.Zero);

                    Map.MapBounds = new Bounds2i(mapOffset + mapBounds.Min, mapOffset + mapBounds.Max);
                }
            }

            mapPosition.chunk_position = newChunkPosition;
            InitializePlayerMapPosition(mapPosition);
            PlayerController.Enabled = false;

            // The same chunk finishes the teleport at once. Otherwise the entity pools clear and
            // the chunk subscription's callback attaches the load handler.
            if (equals)
            {
                TeleportServiceOnAllRequestedChunksLoaded(TeleportChunkLoadState.AllChunkLoaded);
            }
            else
            {
                EntityPoolService.ClearEntityPools();
                MapController.SubscribeChunk(PlayerController.ChunkPosition, () => TeleportService.AllRequestedChunksLoaded += TeleportServiceOnAllRequestedChunksLoaded, !chunkIsNotPresent);
            }
        }

        /// <summary>
        /// Acts only after a friend join: it restores the saved radius, clears both friend fields
        /// and reapplies the view distance, so repeated calls do nothing further.
        /// </summary>
        protected void RestoreLookRadius()
        {
            if (TeleportToFriendId != 0)
            {
                TeleportToFriendId = 0;
                OptionsService.SetChunkletLookRadius(_originalChunkletLookRadius);
                _originalChunkletLookRadius = 0;
                ChangeViewDistance();
            }
        }

        /// <summary>
        /// Reacts only to ads this controller requested; a displayed ad makes the gates wait for
        /// its dismissal.
        /// </summary>
        private void AdsManagerOnFullscreenAdDisplayed()
        {
            if (!_waitForAdsShown)
            {
                return;
            }
            SLogger.Log(SLogger.LogComponents.Teleport, () => "AdsManagerOnFullscreenAdDisplayed: _waitForAdsClosed = true;");
            _waitForAdsClosed = true;
            _adsManager.FullscreenAdDismissed += AdsManagerOnFullscreenAdDismissed;
        }

        /// <summary>
        /// One-shot handler. It marks the ad as closed and resumes whichever step is gated: the
        /// teleport if one is running, otherwise the initial build.
        /// </summary>
        private void AdsManagerOnFullscreenAdDismissed()
        {
            _adsManager.FullscreenAdDismissed -= AdsManagerOnFullscreenAdDismissed;
            _isAdsClosed = true;
            SLogger.Log(SLogger.LogComponents.Teleport, () => "AdsManagerOnFullscreenAdDismissed: _waitForAdsShown = false");
            _waitForAdsShown = false;

            if (TeleportService.IsTeleporting)
            {
                FinishTeleport();
            }
            else
            {
                FinishInitialBuild();
            }
        }

        private void UpdateEntityLight()
        {
            EntityPoolService.UpdateEntityLight();
        }

        /// <summary>
        /// Stops any dig first. A tap on an entity, which is also acted on, or a block overlapping
        /// an enemy fails without building. Spawn-zone and rented-chunk results show their message
        /// or dialog and are still returned.
        /// </summary>
        protected virtual ProcessBlockResult UserInputServiceOnBuild(Vector2 fingerPosition)
        {
            StopDig();

            if (CheckOnEntityClicked(fingerPosition, true) || CheckIntersectionBetweenBlockAndEnemies(fingerPosition))
            {
                return ProcessBlockResult.Failed;
            }

            var result = BlockInteractionController.Build(fingerPosition);
            switch (result)
            {
                case ProcessBlockResult.SpawnZone:
                    ShowSpawnZoneRestrictionMessage();
                    break;
                case ProcessBlockResult.RentedChunk:
                    ShowModifyRentedChunkRestrictionDialog();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Digging starts only for Success or SuccessInMyChunk. Spawn-zone and rented-chunk results
        /// show their restriction, and Failed does nothing.
        /// </summary>
        protected virtual void UserInputServiceOnDigStart(Vector2 vector2)
        {
            switch (BlockInteractionController.GetChunkRentStatus(vector2))
            {
                case ProcessBlockResult.SpawnZone:
                    ShowSpawnZoneRestrictionMessage();
                    break;
                case ProcessBlockResult.Failed:
                    break;
                case ProcessBlockResult.RentedChunk:
                    ShowModifyRentedChunkRestrictionDialog();
                    break;
                case ProcessBlockResult.Success:
                    BlockInteractionController.DigStart(vector2);
                    break;
                case ProcessBlockResult.SuccessInMyChunk:
                    BlockInteractionController.DigStart(vector2);
                    break;
            }
        }

        /// <summary>
        /// A DigTvBlockInBattleMode result is shown as an error and reported to the caller as
        /// Failed.
        /// </summary>
        protected virtual ProcessBlockResult UserInputServiceOnDig(Vector2 fingerPosition, DigEventArgs digEventArgs)
        {
            var result = BlockInteractionController.TryRemoveBlock(fingerPosition, digEventArgs);
            if (result == ProcessBlockResult.DigTvBlockInBattleMode)
            {
                HUDController.AddSystemMessage(LangResources.Messages.DigTvBlockInBattleMode, SystemMessagesType.Error,
                    MessageSpriteType.None);
                return ProcessBlockResult.Failed;
            }
            return result;
        }

        protected virtual void UserInputServiceOnDigStop()
        {
            StopDig();
        }

        /// <summary>
        /// Sends HoldFinish only for a dig that actually started and only while the player is
        /// alive, then disarms so further stop events send nothing.
        /// </summary>
        private void StopDig()
        {
            if (_processingDigStop)
            {
                if (PlayerController.IsAlive)
                {
                    ProcessActionService.HandAction(ActionType.HoldFinish);
                }
                _processingDigStop = false;
            }
        }

        protected virtual void UserInputServiceOnFlyModeSet(bool isFlying)
        {
            PlayerController.FlyModeSet(isFlying);
        }

        /// <summary>
        /// Highlighting is skipped when the finger is on an entity; this check passes sendAction as
        /// false.
        /// </summary>
        private void UserInputServiceOnSelect(bool state, Vector2 fingerPosition)
        {
            if (!CheckOnEntityClicked(fingerPosition))
            {
                BlockInteractionController.HighlightBlock(state, fingerPosition);
            }
        }

        protected void ClearViewStacks()
        {
            _modalViewStack.Clear();
            _viewStack.Clear();
        }

        /// <summary>
        /// False until the arrow controller has been created; after that it reflects whether the
        /// arrow's view is shown.
        /// </summary>
        protected bool DirectionArrowIsShown
        {
            get { return _directionArrowController != null && _directionArrowController.View.IsShown; }
        }

        protected virtual void RentableCheckerOnUpdatedChunkMetadata(IChunk chunk)
        {
            SetChunkRentabilityType(chunk);
        }

        /// <summary>
        /// Null, disposed and stub chunks are left alone. Current player as renter with time left
        /// gives RentedByCurrentPlayer; rentable with another renter and time left gives
        /// RentedByOtherPlayer. Any other rentable chunk, including one with no time left, gives
        /// AvailableForRent. Non-rentable chunks are Blank for spawn chunks and NonRentable
        /// otherwise. Example: a rentable chunk of the current player with RentLeftTime 0 becomes
        /// AvailableForRent.
        /// </summary>
        protected void SetChunkRentabilityType(IChunk chunk)
        {
            if (chunk == null || chunk.IsDisposed || chunk.IsStub)
            {
                return;
            }

            if (chunk.RenterId == Account.PlayerId && chunk.RentLeftTime > 0)
            {
                chunk.RentStatus = ChunkRentStatus.RentedByCurrentPlayer;
            }
            else if (chunk.IsRentable)
            {
                if (chunk.RenterId != Account.PlayerId && chunk.RentLeftTime > 0)
                {
                    chunk.RentStatus = ChunkRentStatus.RentedByOtherPlayer;
                }
                else
                {
                    chunk.RentStatus = ChunkRentStatus.AvailableForRent;
                }
            }
            else
            {
                chunk.RentStatus = chunk.IsSpawnChunk ? ChunkRentStatus.Blank : ChunkRentStatus.NonRentable;
            }
        }

        /// <summary>
        /// True while the initial build is unfinished or a displayed ad is still open;
        /// FinishInitialBuild waits while it holds.
        /// </summary>
        protected bool IsNotInitialChunksLoadedAdsClosed()
        {
            return !_allInitialChunksLoaded || (_waitForAdsClosed && !_isAdsClosed);
        }
        
        /// <summary>
        /// One-shot handler that turns entity renderers and animations on and activates the player.
        /// A pending friend teleport starts if allowed; otherwise an open modal window keeps the
        /// HUD closed; otherwise input and player are enabled. The loading bar closes without its
        /// leave handler, and a current slot beyond the hotbar resets to 0, as slot 7 in a 5-slot
        /// hotbar would.
        /// </summary>
        protected virtual void HUDControllerOnReady()
        {
            EntityPoolService.EnableEntityRenderers(true);
            _animateTexturesService.Enable();
            ProcessActionService.PlayerActivatedAction();
            HUDController.Ready -= HUDControllerOnReady;
            HUDController.MainViewsStateChanged += HudControllerOnMainViewsStateChanged;

            if (TeleportToFriendId != 0 && PossibleToTeleportToFriend)
            {
                TeleportToFriend();
            }
            else if (WindowsService.IsAnyModalWindowShown)
            {
                HUDController.Close();
            }
            else
            {
                UserInputService.Enable();
                PlayerController.Enabled = true;
            }
            SLogger.Log(SLogger.LogComponents.GUI, () => "HUDControllerOnReady. HotbarSize = " + HUDController.HotbarSize);
            ProgressBarController.Closed -= ProgressBarControllerOnClosed;
            ProgressBarController.Close(false);
            HUDController.Initialize(PlayerController.InventoryController.Inventory);
            PlayerController.SetInventorySize(HUDController.HotbarSize);
            if (PlayerController.CurrentHotbarSlot >= HUDController.HotbarSize)
            {
                PlayerController.InitializeCurrentItem(0, true, false);
            }
            PlayerController.CheckCurrentItemLightLevelChanged();
            HUDController.UpdateHotBar();
            _audioController.Enabled = true;
            // Only outside single-player and tutorial: a login counter of 1 is moved to 2, and
            // other values are left as they are.
            if (Type != GameType.SingleplayerCreative && Type != GameType.SingleplayerSurvival && Type != GameType.Tutorial)
            {
                if (OptionsService.Options.LoginSucceededCounter == 1)
                {
                    OptionsService.SetLoginSucceededCounter(2);
                }
            }
        }

        /// <summary>
        /// Checked by HUDControllerOnReady before a pending friend teleport; when it is false, the
        /// ready handler goes on to the modal-window and enable branches instead.
        /// </summary>
        protected virtual bool PossibleToTeleportToFriend
        {
            get { return true; }
        }

        /// <summary>
        /// Closes the HUD and ignores the time limit for this first teleport request.
        /// </summary>
        protected virtual void TeleportToFriend()
        {
            HUDController.Close();
            IgnoreTimeLimit = true;
            TeleportToPlayer(TeleportToFriendId);
        }
        
        private void OnGameQuit()
        {
            GameQuit?.Invoke(Type);
        }

        public event Action GoToCreative;

        private void OnGoToCreative()
        {
            GoToCreative?.Invoke();
        }
    }
}
