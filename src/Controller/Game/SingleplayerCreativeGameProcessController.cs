/*
 * Runs a creative single-player session on top of the shared game process controller, with a local
 * server in place of a network one. The overrides for server event subscription and graceful
 * disconnect are empty, a connection interruption simply leaves the game, and leaving first takes
 * a screenshot and then defers the base departure. Combat and entity picking go through the entity
 * interaction service, with strikes gated by the player's attack tick counter. Every 10 custom
 * ticks, mob views in the pool are highlighted when they are in range and attackable. Game time
 * pauses and resumes with the HUD state, and the local server is released with this controller.
 */
#region Usings

using System.Collections.Generic;
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Model.Options;
using Planet.Ads;
using Planet.View;
using Planet.View.Entity;
using Planet.Controller.Audio;
using Planet.Controller.Game.HUD;
using Planet.Controller.Game.Survival;
using Planet.Tools;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Controller.Shared.Spinner;
using Planet.Service.Audio;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.Singleplayer;
using Planet.Service.Tools;
using Planet.Service.TopNotification;
using static Planet.Tools.Extensions.Extensions;
using protocol;
using Uniject;
using Uniject.Interface;
using UnityEngine;
using Planet.Scripts.Enums.View;
using Planet.Controller.Entity;
using Planet.Controller.Environment;
using Planet.Controller.Map;
using Planet.Controller.ProgressBar;
using Planet.Controller.Account;
using Planet.Service.EntityPool;
using Planet.Service.Map;
using Planet.Service.MediaShare;
using Planet.Service.ParticleGenerator;
using Planet.Service.Store;
using Planet.Service.Options;
using Planet.Service.UserInput;
using Planet.Service.Facebook;
using Planet.Service.Rewards;
using Planet.Service.Survival;

#endregion

namespace Planet.Controller.Game
{
    public class SingleplayerCreativeGameProcessController : GameProcessController
    {
        #region Constructors

        public SingleplayerCreativeGameProcessController(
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
            ISingleplayerCreativeHUDController hudController,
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
            ICreativeSingleplayerServer singleplayerServer,
            IEntityInteractionService entityInteractionService,
            IAdsManager adsManager,
            ITopNotificationService topNotificationService,
            IRewardService rewardService)
            : base(processEventService, processActionService, entityPoolService, environmentController, mapController,
                   progressBarController, userInputService, toolsService, blockInteractionController, teleportService,
                   connectionManager, playerController, hudController, windowsService, optionsService, blocksProcessService,
                   map, account, audioListenerService, modalViewStack, viewStack, spinnerController, threadController, 
                   mediaShareService, facebookService, itemStackFactory, particleGeneratorService, atlasResources, accountController,
                   animateTexturesService, directionArrowControllerFactory, delayedStartLauncher, audioController, averageFps,
                   adsManager, topNotificationService, rewardService)
        {
            _singleplayerServer = singleplayerServer;
            _entityInteractionService = entityInteractionService;
            // The cast throws InvalidCastException unless the pool service also implements
            // ISurvivalEntityPoolService, whose MapEntityPool HighlightEnemies reads.
            _survivalEntityPoolService = (ISurvivalEntityPoolService) entityPoolService;
            // Chunk requests use the simple algorithm for this game type.
            MapController.SetRequestChunksAlgorithm(RequestChunksAlgorithm.Simple);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Attacks are allowed only while the attack tick counter is zero; a strike calls
        /// ResetAttackTicks.
        /// </summary>
        bool PlayerCanAttack { get { return PlayerController.CurrentAttackTicks == 0; } }

        protected override GameType Type { get { return GameType.SingleplayerCreative; } }

        #endregion

        #region Fields

        readonly ISurvivalEntityPoolService _survivalEntityPoolService;

        IEntityInteractionService _entityInteractionService;
        ICreativeSingleplayerServer _singleplayerServer;

        #endregion

        #region Methods

        /// <summary>
        /// Unsubscribes with the same callback and interval used in Subscribe before the base
        /// release. The server and interaction service are added to the release list, then the
        /// fields are cleared.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            ToolsService.TimeController.UnsubscribeFromTicksCustom(HighlightEnemies, 10);
            var list = base.Release();
            list.Add(_singleplayerServer);
            list.Add(_entityInteractionService);
            _entityInteractionService = null;
            _singleplayerServer = null;
            return list;
        }

        protected override void SubscribeServerEvents()
        {
        }

        /// <summary>
        /// The shouldReconnect flag is ignored; any interruption ends the session.
        /// </summary>
        protected override void ConnectionManagerOnConnectingInterrupted(bool shouldReconnect)
        {
            LeaveGame();
        }

        protected override bool CheckIntersectionBetweenBlockAndEnemies(Vector2 fingerPosition)
        {
            return _entityInteractionService.CheckIntersectionBetweenBlockAndEnemies(fingerPosition);
        }

        /// <summary>
        /// Picks the entity under the finger, and actions are sent only when sendAction is set. The
        /// result is true for any live entity under the finger, whether or not an action was sent.
        /// </summary>
        protected override bool CheckOnEntityClicked(Vector2 fingerPosition, bool sendAction = false)
        {
            var entity = _entityInteractionService.FindEntityInteraction(fingerPosition);

            if (sendAction)
            {
                if (entity != null && !entity.Dead)
                {
                    // PLAYER STRIKES MOB //
                    if (PlayerCanAttack)
                    {
                        // The animation and the attack tick reset happen on every strike at a live
                        // entity, even when it cannot be attacked.
                        var chunk = Map.GetChunk(PlayerController.ChunkPosition);
                        PlayerController.AttackAnimation();
                        // Only entities with a negative Id that allow attack under the player's
                        // chunk AttackMobsAllowed flag receive a hit or item.
                        if (entity.Id < 0 && entity.CanBeAttacked(chunk.AttackMobsAllowed))
                        {
                            if (PlayerController.CurrentItem != null && PlayerController.CurrentItem.Item != null)
                            {
                                // With an item in hand the mob decides: Hit sends a hit action,
                                // Apply sends the item converted by ToPItem, and any other result
                                // sends nothing.
                                switch (((IMobEntity) entity).ApplyItem(PlayerController.CurrentItem.Item.Id, PlayerController.CurrentItem.ItemDamage))
                                {
                                    case ApplyItemResult.Hit:
                                        ProcessActionService.HitEntityAction(entity.Id, entity.ServerChunkPosition);
                                        break;
                                    case ApplyItemResult.Apply:
                                        ProcessActionService.ApplyItemToEntityAction(entity.Id, entity.ServerChunkPosition,
                                            PlayerController.CurrentItem.ToPItem());
                                        break;
                                }
                            }
                            else
                            {
                                ProcessActionService.HitEntityAction(entity.Id, entity.ServerChunkPosition);
                            }
                        }
                        PlayerController.ResetAttackTicks();
                    }
                }
                else if (!Map.GetChunk(PlayerController.ChunkPosition).IsStub &&
                         PlayerController.IsBowReadyToFire)
                {
                    ProcessActionService.HandAction(ActionType.Click);
                }
            }

            return entity != null && !entity.Dead;
        }

        /// <summary>
        /// Skips the base completion whenever IsNotInitialChunksLoadedAdsClosed returns true.
        /// </summary>
        protected override void FinishInitialBuild()
        {
            if (IsNotInitialChunksLoadedAdsClosed())
            {
                return;
            }

            base.FinishInitialBuild();
        }

        /// <summary>
        /// A view distance change also refreshes the local server. The connection manager is
        /// disconnected after every options window close, whatever item was changed.
        /// </summary>
        protected override void HUDControllerOnOptionsWindowClosed(OptionsItemType optionsItemType)
        {
            base.HUDControllerOnOptionsWindowClosed(optionsItemType);

            if (optionsItemType == OptionsItemType.ViewDistance)
            {
                _singleplayerServer.Refresh();
            }

            ConnectionManager.Disconnect();
        }

        /// <summary>
        /// The hotbar frames the hand slot once the HUD is up.
        /// </summary>
        protected override void HUDControllerOnReady()
        {
            base.HUDControllerOnReady();
            HUDController.UpdateHotBar(PlayerController.CurrentItemSlot, true);
        }

        protected override void HUDControllerOnStateChanged(bool state)
        {
            base.HUDControllerOnStateChanged(state);

            // Game time follows the HUD state: true resumes it, false pauses it.
            if (state)
            {
                ToolsService.TimeController.ResumeTime();
            }
            else
            {
                ToolsService.TimeController.PauseTime();
            }
        }

        /// <summary>
        /// The screenshot is requested first, and base.LeaveGame then runs through
        /// DelayedStartLauncher with 10 as its delay argument.
        /// </summary>
        protected override void LeaveGame()
        {
            _singleplayerServer.TakeScreenShot();
            DelayedStartLauncher.PerformAction(() =>
            {
                base.LeaveGame();
            }, 10);
        }

        /// <summary>
        /// Same deferral as LeaveGame, with 50 and no screenshot.
        /// </summary>
        protected override void LeavingMap()
        {
            DelayedStartLauncher.PerformAction(() =>
            {
                base.LeavingMap();
            }, 50);
        }

        protected override void MapControllerOnInitialBuildChunksCompleted()
        {
            // The FPS average is cleared on every initial build, whether or not recording starts.
            AverageFps.Reset();
            if (OptionsService.Options.AverageFPSInterval > 0)
            {
                AverageFps.StartRecord();
            }
            // The player is set up only after the first chunks are built, using the saved fly
            // mode, and keeps the hand slot of the join, which the defaults reset to the first.
            // FPS recording starts only for a positive interval.
            var handSlot = PlayerController.CurrentItemSlot;
            PlayerController.Initialize(true);
            PlayerController.InitializeCurrentItem(handSlot, true);
            PlayerController.FlyModeSet(OptionsService.Options.IsFlying);

            // Base runs last, after the player is set up.
            base.MapControllerOnInitialBuildChunksCompleted();
        }

        /// <summary>
        /// The inventory is built from the join hotbar alone, with null as the other source, before
        /// the base handling. Health is set to 20 after base, replacing any value base assigned.
        /// </summary>
        protected override void ProcessEventServiceOnJoinMapSucceeded(pPlayer playerInfo, long tick)
        {
            InitializePlayerInventory(null, playerInfo.hotbar);
            base.ProcessEventServiceOnJoinMapSucceeded(playerInfo, tick);
            PlayerController.Health = 20;
        }

        /// <summary>
        /// Empty overrides here and below replace the base behaviour with nothing.
        /// </summary>
        protected override void ProcessGracefulDisconnect()
        {
        }

        protected override void ServerEventsSubscription()
        {
        }

        protected override void ShowSpawnZoneRestrictionMessage()
        {
        }

        /// <summary>
        /// Shows the Saving spinner, passing 25 as the second argument.
        /// </summary>
        protected override void ShowSpinner()
        {
            SpinnerController.Show(WaitingType.Saving, 25);
        }

        protected override void Subscribe()
        {
            base.Subscribe();

            // HighlightEnemies runs every 10 custom ticks; Release unsubscribes with the same
            // pair.
            ToolsService.TimeController.SubscribeToTicksCustom(HighlightEnemies, 10);
        }

        void HighlightEnemies()
        {
            // The enemy list and the player's chunk are fetched once per pass. Only mob views are
            // touched, and each gets an explicit on or off. A mob that leaves range or becomes
            // unattackable therefore loses its highlight on the next pass, as do all mobs while
            // the player is dead.
            var enemiesWithinRange = _entityInteractionService.GetEnemiesWithinAttackingZone();
            var chunk = Map.GetChunk(PlayerController.ChunkPosition);
            foreach (var entity in _survivalEntityPoolService.MapEntityPool.Values)
            {
                var mobEntityView = entity as IMobEntityView;

                if (mobEntityView != null)
                {
                    mobEntityView.SetHighlight(
                        enemiesWithinRange.Contains(mobEntityView.Mob) && PlayerController.IsAlive && mobEntityView.Mob.CanBeAttacked(chunk.AttackMobsAllowed),
                        PlayerController.HighlightSize);
                }
            }
        }
        #endregion
    }
}
