/*
 * Runs the tutorial on top of the survival game process by hooking the tutorial service, the
 * tutorial HUD and the tutorial server into the base class's event wiring. Subscribe adds the
 * tutorial handlers after the base ones, and the first HUDControllerOnReady starts the service and
 * resets it to the server's stored task. ActivateGoal writes the active goal's index back to the
 * server, so a respawn event restarts that goal through StartGoal. Completion and skipping both
 * end in OnTutorialFinished, which runs once per start. Release removes the handlers before the
 * base release and then drops the references.
 */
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
using Planet.Enums.View;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.DamageSource;
using Planet.Model.Entity.TileEntity;
using Planet.Model.Entity;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.Map;
using Planet.Model.Options;
using Planet.Model.Tutorial;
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
using Planet.Service.Survival;
using Planet.Service.Tools;
using Planet.Service.TopNotification;
using Planet.Service.Tutorial;
using Planet.Service.UserInput;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using Planet.Tools;
using Planet.View.Shared.ToolButton;
using Planet.View;
using System.Collections.Generic;
using System;
using Uniject.Interface;
using Uniject;
using UnityEngine;
using protocol;

namespace Planet.Controller.Game
{
    /// <summary>
    /// The tutorial: a survival game on the local tutorial server that leads the player through
    /// its goals one after another. Each goal is described on the HUD, which blinks the controls
    /// the goal needs; a reached goal is cheered and the next one starts. Dying brings the player
    /// straight back and the goal in hand starts again. Finishing the last goal, or skipping,
    /// turns the tutorial option off, leaves the map and reports TutorialFinished.
    /// </summary>
    internal class TutorialGameProcessController : SurvivalGameProcessController, ITutorialGameProcessController
    {
        /// <summary>
        /// The same object the base class receives as its HUD controller, held here under its
        /// tutorial interface for the skip button, blinking, outlines and goal texts.
        /// </summary>
        private ITutorialHUDController _tutorialHudController;
        private ITutorialService _tutorialService;
        private ITutorialServer _tutorialServer;
        /// <summary>
        /// Set by the first HUDControllerOnReady so later ready events do not restart the goals;
        /// LeaveGame clears it, so the next game played through this controller starts the tutorial
        /// again.
        /// </summary>
        private bool _tutorialStarted;
        /// <summary>
        /// Lets OnTutorialFinished run only once even if the skip button and the service's
        /// completion both fire; cleared each time the tutorial starts.
        /// </summary>
        private bool _finished;

        public TutorialGameProcessController(IProcessEventService processEventService, IProcessActionService processActionService,
            IEntityPoolService entityPoolService, IEnvironmentController environmentController,
            IMapController mapController, IProgressBarController progressBarController,
            IUserInputService userInputService, IBlockInteractionController blockInteractionController,
            ITeleportService teleportService, IConnectionManager connectionManager, IPlayerController playerController,
            ITutorialHUDController hudController, IWindowsService windowsService, IOptionsService optionsService,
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
            IAdsManager adsManager, ITopNotificationService topNotificationService, IRewardService rewardService,
            ITutorialService tutorialService, ITutorialServer tutorialServer)
            : base(processEventService, processActionService, entityPoolService, environmentController, mapController,
                progressBarController, userInputService, blockInteractionController, teleportService,
                connectionManager, playerController, hudController, windowsService, optionsService,
                blocksProcessService, map, account, audioListenerService, modalViewStack, viewStack,
                spinnerController, threadController, viewControllerFactory, itemStackFactory,
                entityInteractionService, portalActivationService, damageSpriteController, mediaShareService,
                tileEntityFactory, craftRecipesService, facebookService, particleGeneratorService, atlasResources,
                accountController, animateTexturesService, directionArrowControllerFactory, delayedStartLauncher,
                crashWatcherService, damageSourceLibrary, audioController, averageFps, toolsService, adsManager,
                topNotificationService, rewardService)
        {
            _tutorialHudController = hudController;
            _tutorialService = tutorialService;
            _tutorialServer = tutorialServer;
        }

        /// <summary>
        /// Raised last in OnTutorialFinished, after the tutorial option is turned off and QuitGame
        /// has been called.
        /// </summary>
        public event Action TutorialFinished;

        protected override GameType Type
        {
            get { return GameType.Tutorial; }
        }

        public override IList<IReleasable> Release()
        {
            // Handlers are removed before base.Release, while the tutorial fields are still set;
            // after the fields are nulled below, UnsubscribeTutorial skips the service, HUD and
            // server.
            UnsubscribeTutorial();
            var releasables = base.Release();
            _tutorialHudController = null;
            _tutorialService = null;
            _tutorialServer = null;
            return releasables;
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            _tutorialService.CompleteGoal += TutorialServiceOnCompleteGoal;
            _tutorialService.TutorialsCompleted += TutorialServiceOnTutorialsCompleted;
            _tutorialService.TutorialReset += TutorialServiceOnTutorialReset;
            _tutorialHudController.SkipTutorialClicked += TutorialHudControllerOnSkipTutorialClicked;
            _tutorialServer.Respawn += TutorialServerOnRespawn;
            ProcessEventService.InventoryUpdated += ProcessEventServiceOnInventoryUpdated;
        }

        /// <summary>
        /// The tutorial's server keeps no inventory of its own: the slots it sends are written into
        /// the player's inventory, before the goals count them.
        /// </summary>
        private void ProcessEventServiceOnInventoryUpdated(List<int> slots, List<pItemStack> itemStacks, bool haveBrokenItem)
        {
            // slots and itemStacks are parallel lists: entry i of itemStacks goes into slot
            // slots[i], so itemStacks needs at least as many entries as slots.
            for (int i = 0; i < slots.Count; i++)
            {
                pItemStack stack = itemStacks[i];
                // Item type 0 clears the slot with null; the size is cast to byte, so in the
                // default unchecked context a size of 300 would become 44.
                PlayerController.InventoryController.UpdateInventorySlot(stack.item.type == 0 ? null
                    : ItemStackFactory.CreateItemStack(stack.item.type, (byte) stack.size, stack.item.metadata, stack.item.rgb), slots[i]);
            }
        }

        /// <summary>
        /// The first time the HUD is ready the tutorial starts from the task the server keeps.
        /// </summary>
        protected override void HUDControllerOnReady()
        {
            // The base handler runs on every ready event; only the part after the guard happens
            // once per tutorial start.
            base.HUDControllerOnReady();
            if (_tutorialStarted)
            {
                return;
            }
            _tutorialStarted = true;
            _finished = false;
            _tutorialHudController.InitializeSkipButton();
            _tutorialService.Start();
            // Starts from the server's stored index rather than from the first goal; StartGoal
            // resets the service to it and activates the goal found there.
            StartGoal(_tutorialServer.TaskToRestart);
        }

        /// <summary>
        /// The tutorial's server gives the player no speed or jump: the player takes the default
        /// ones once the first chunks are built.
        /// </summary>
        protected override void MapControllerOnInitialBuildChunksCompleted()
        {
            base.MapControllerOnInitialBuildChunksCompleted();
            PlayerController.Initialize(true);
        }

        /// <summary>
        /// In the tutorial nobody is asked: the player comes back at once.
        /// </summary>
        protected override void ShowRespawnDialog(Vector2i correctedChunkPosition)
        {
            // The chunk position is ignored; the respawn action is sent straight away.
            ProcessActionService.RespawnAction();
        }

        protected override void LeaveGame()
        {
            _tutorialStarted = false;
            base.LeaveGame();
        }

        private void StartGoal(int goalIndex)
        {
            // The service moves to goalIndex first; ActivateGoal then reads CurrentGoal, and when
            // that is null nothing changes, neither the HUD nor the index stored on the server.
            _tutorialService.Reset(goalIndex);
            ActivateGoal(_tutorialService.CurrentGoal);
        }

        private void ActivateGoal(TutorialGoal goal)
        {
            if (goal == null)
            {
                return;
            }
            // Stored before the goal activates so a death during it restarts the same goal: with
            // goal 3 active, Respawn calls StartGoal(3).
            _tutorialServer.TaskToRestart = _tutorialService.CurrentTutorialGoalIndex;
            goal.Activate();
            // Clears the previous goal's highlights first; goals other than movement, jump and
            // craft get only the description, with nothing blinking.
            _tutorialHudController.StopBlinking();
            _tutorialHudController.ShowGoalDescription(goal.Description);
            switch (goal.Type)
            {
                case TutorialGoalType.Movement:
                    _tutorialHudController.BlinkJoystick();
                    break;
                case TutorialGoalType.Jump:
                    _tutorialHudController.BlinkJumpButtons();
                    break;
                case TutorialGoalType.Craft:
                    _tutorialHudController.BlinkInventory();
                    // The cast expects every Craft goal to be a CraftTutorialGoal; any other class
                    // with that type throws InvalidCastException here.
                    _tutorialHudController.SetCurrentRecipeId(((CraftTutorialGoal) goal).ItemId);
                    break;
            }
        }

        /// <summary>
        /// autoComplete is not read; every completion is handled the same way.
        /// </summary>
        private void TutorialServiceOnCompleteGoal(bool autoComplete)
        {
            // The outgoing goal's blinking stops and its completion is shown before the next goal
            // is looked up and activated.
            _tutorialHudController.StopBlinking();
            _tutorialHudController.ShowGoalComplete();
            // Reading NextGoal on the last goal reports the tutorial completed instead.
            ActivateGoal(_tutorialService.NextGoal);
        }

        private void TutorialServiceOnTutorialReset(bool resetToFirstGoal)
        {
            // Only a reset to the first goal clears the HUD; other resets leave it as it is.
            if (resetToFirstGoal)
            {
                _tutorialHudController.Reset();
            }
        }

        private void TutorialServerOnRespawn()
        {
            // Restarts the goal recorded by the last ActivateGoal, so the player resumes at the
            // goal they died in.
            StartGoal(_tutorialServer.TaskToRestart);
        }

        private void TutorialServiceOnTutorialsCompleted()
        {
            OnTutorialFinished();
        }

        private void TutorialHudControllerOnSkipTutorialClicked()
        {
            OnTutorialFinished();
        }

        private void OnTutorialFinished()
        {
            // Completion and skip share this path; the flag makes the second caller return at
            // once.
            if (_finished)
            {
                return;
            }
            _finished = true;
            // The option is turned off before QuitGame, so the tutorial is off by the time the
            // game is left, whichever way it ended.
            OptionsService.SetTutorialEnabled(false);
            _tutorialHudController.StopBlinking();
            _tutorialHudController.DisposeAllOutline();
            QuitGame();
            // The delegate is copied to a local so that a handler removed between the check and
            // the call cannot leave a null to invoke.
            var handler = TutorialFinished;
            if (handler != null) handler();
        }

        private void UnsubscribeTutorial()
        {
            // Each field is checked because Release nulls them; ProcessEventService below is not
            // checked here.
            if (_tutorialService != null)
            {
                _tutorialService.CompleteGoal -= TutorialServiceOnCompleteGoal;
                _tutorialService.TutorialsCompleted -= TutorialServiceOnTutorialsCompleted;
                _tutorialService.TutorialReset -= TutorialServiceOnTutorialReset;
            }
            if (_tutorialHudController != null)
            {
                _tutorialHudController.SkipTutorialClicked -= TutorialHudControllerOnSkipTutorialClicked;
            }
            if (_tutorialServer != null)
            {
                _tutorialServer.Respawn -= TutorialServerOnRespawn;
            }
            ProcessEventService.InventoryUpdated -= ProcessEventServiceOnInventoryUpdated;
        }
    }
}
