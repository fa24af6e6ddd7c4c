/*
 * Extends the shared game process with creative play built around renting map chunks. HUD, map,
 * options, rent-service and process-event events feed handlers that rent, retitle, share and clean
 * up chunks, show error and expiry messages, and keep the HUD's time-to-live readout current. The
 * constructor attaches some handlers, Subscribe attaches the rent and options handlers before
 * calling the base, and Release detaches the rent, title, map and options handlers and adds the
 * rent chunk service to the base releasables. Entering a spawn-zone chunk deselects the held item
 * once per visit, tracked by a latch shared by the movement handler and CheckIfLandedInSpawnChunk.
 * A direction arrow can point toward the nearest free, own or bonus chunk. Many handlers queue
 * their work onto the main thread through ThreadController.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Ninject;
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
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums;
using static Planet.Enums.LangResources;
using Planet.Enums.Thread;
using Planet.Enums.View;
using Planet.Model.Atlas;
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Model.Options;
using Planet.Model.RentChunk;
using Planet.Service.Audio;
using Planet.Service.EntityPool;
using Planet.Service.Facebook;
using Planet.Service.MediaShare;
using Planet.Service.Network;
using Planet.Service.Map;
using Planet.Service.ModalWindowsService;
using Planet.Service.Options;
using Planet.Service.ParticleGenerator;
using Planet.Service.RentChunk;
using Planet.Service.Rewards;
using Planet.Service.TopNotification;
using Planet.Service.Tools;
using Planet.Service.UserInput;
using Planet.View;
using Planet.View.Shared.ToolButton;
using protocol;
using Uniject;
using Uniject.Interface;
using UnityEngine;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using Planet.Scripts.Enums.View;
using Planet.View.Shared.TopNotification;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Planet.Controller.Game
{
    public class CreativeGameProcessController : GameProcessController
    {
        /// <summary>
        /// The creative HUD is the same object the base receives as its HUD controller, kept here
        /// under its richer interface to reach the rent-chunk UI.
        /// </summary>
        private readonly ICreativeHUDController _hudController;
        /// <summary>
        /// Last time-to-live text sent to the HUD. It is written only when the player moves to
        /// another block.
        /// </summary>
        private string _currentTtlValue;
        /// <summary>
        /// Latch set when the held item has been deselected on entering the spawn zone. It stops a
        /// fresh deselection on every block step inside the zone and is cleared once the player
        /// stands on any other chunk.
        /// </summary>
        private bool _playerWasInSpawnChunk;
        /// <summary>
        /// Source of ChunkExpiring events and of the bonus chunk positions. It is returned from
        /// Release so it is freed with the base releasables.
        /// </summary>
        private readonly IRentChunkService _rentChunkService;

        /// <summary>
        /// Maps the map controller's highlight flag onto the dropdown state, Highlight or Disabled.
        /// On non-rentable maps the event is ignored.
        /// </summary>
        private void MapControllerOnHighlightPlayerRentedChunksChanged(bool highlighted)
        {
            if (ToolsService.SetupProtocolSettings.IsMapRentable)
                _hudController.UpdateMyChunksDropDown(highlighted ?
                    RentedChunksHighlightStatus.Highlight : RentedChunksHighlightStatus.Disabled);
        }

        /// <summary>
        /// The HUD toggle is queued onto the main thread instead of being set inline. Nothing
        /// happens when the map is not rentable.
        /// </summary>
        private void MapControllerOnRentedChunksInLookRadiusChanged(bool existRented)
        {
            if (ToolsService.SetupProtocolSettings.IsMapRentable)
                ThreadController.AddTaskToMainThread(() =>
                {
                    _hudController.EnableManualHighlighting(existRented);
                });
        }


        /// <summary>
        /// Every dependency except rentChunkService goes to the base. The constructor then attaches
        /// the title, expiry, teleport and map handlers; the rent and options handlers are attached
        /// later in Subscribe.
        /// </summary>
        public CreativeGameProcessController(
            [NotNull] IProcessEventService processEventService,
            [NotNull] IProcessActionService processActionService,
            [NotNull] IEntityPoolService entityPoolService,
            [NotNull] IEnvironmentController environmentController,
            [NotNull] IMapController mapController,
            [NotNull] IProgressBarController progressBarController,
            [NotNull] IUserInputService userInputService,
            [NotNull] IToolsService toolsService,
            [NotNull] IBlockInteractionController blockInteractionController,
            [NotNull] ITeleportService teleportService,
            [NotNull] IConnectionManager connectionManager,
            [NotNull] IPlayerController playerController,
            [NotNull] ICreativeHUDController hudController,
            [NotNull] IWindowsService windowsService,
            [NotNull] IOptionsService optionsService,
            [NotNull] IBlocksProcessService blocksProcessService,
            [NotNull] IMap map,
            [NotNull] IAccount account,
            [NotNull] IAudioListenerService audioListenerService,
            [NotNull] IModalViewStack modalViewStack,
            [NotNull] IViewStack viewStack,
            [NotNull] ISpinnerController spinnerController,
            [NotNull] IThreadController threadController,
            [NotNull] IMediaShareService mediaShareService,
            [NotNull] IItemStackFactory itemStackFactory,
            [NotNull] IFacebookService facebookService,
            [NotNull] IParticleGeneratorService particleGeneratorService,
            [NotNull] IAtlasResources atlasResources,
            [NotNull] IAccountController accountController,
            [NotNull] IAnimateTexturesService animateTexturesService,
            [NotNull] IGenericFactory<IDirectionArrowController> directionArrowControllerFactory,
            [NotNull] IDelayedStartLauncher delayedStartLauncher,
            [NotNull] IAudioController audioController,
            [NotNull] IAverageFPS averageFps,
            [NotNull] IAdsManager adsManager,
            [NotNull] IRentChunkService rentChunkService,
            [NotNull] ITopNotificationService topNotificationService,
            [NotNull] IRewardService rewardService) :
            base(
                processEventService,
                processActionService,
                entityPoolService,
                environmentController,
                mapController,
                progressBarController,
                userInputService,
                toolsService,
                blockInteractionController,
                teleportService,
                connectionManager,
                playerController,
                hudController,
                windowsService,
                optionsService,
                blocksProcessService,
                map,
                account,
                audioListenerService,
                modalViewStack,
                viewStack,
                spinnerController,
                threadController,
                mediaShareService,
                facebookService,
                itemStackFactory,
                particleGeneratorService,
                atlasResources,
                accountController,
                animateTexturesService,
                directionArrowControllerFactory,
                delayedStartLauncher,
                audioController,
                averageFps,
                adsManager,
                topNotificationService,
                rewardService)
        {
            // Stored before subscribing, because the handlers below read these fields.
            _hudController = hudController;
            _rentChunkService = rentChunkService;

            ProcessEventService.SetChunkTitleFailed += ProcessEventServiceOnSetChunkTitleFailed;
            ProcessEventService.SetChunkTitleSucceeded += ProcessEventServiceOnSetChunkTitleSucceeded;
            _rentChunkService.ChunkExpiring += AccountOnChunkExpiring;

            // Both HUD teleport handlers wrap the request in LastTeleportAction so it can be
            // replayed.
            _hudController.TeleportToChunk += HUDControllerOnTeleportToChunk;
            _hudController.TeleportToSpawn += HUDControllerOnTeleportToSpawn;
            MapController.RentedChunksInLookRadiusChanged += MapControllerOnRentedChunksInLookRadiusChanged;
            MapController.HighlightPlayerRentedChunksChanged += MapControllerOnHighlightPlayerRentedChunksChanged;
        }

        /// <summary>
        /// On success only a GUI log entry is written; no UI changes.
        /// </summary>
        private static void ProcessEventServiceOnSetChunkTitleSucceeded()
        {
            SLogger.Log(SLogger.LogComponents.GUI, () => "SetChunkTitleSucceeded");
        }

        /// <summary>
        /// A title that is too long gets its own message. Every other error falls back to the
        /// generic bad-request message.
        /// </summary>
        private void ProcessEventServiceOnSetChunkTitleFailed(ActionError actionError)
        {
            SLogger.Log(SLogger.LogComponents.GUI, () => "SetChunkTitleFailed: " + actionError);
            if (actionError == ActionError.ChunkTitleTooLong)
                WindowsService.MessageWindowController.ShowChunkTitleTooLongMessage();
            else
                WindowsService.MessageWindowController.ShowBadRequestMessage();
        }

        /// <summary>
        /// Positions go unchanged to the cleanup action; the server decides what actually gets
        /// released.
        /// </summary>
        private void HUDControllerOnRemoveChunkRent(List<Vector2i> chunkPositions)
        {
            ProcessActionService.CleanupRentedChunksAction(chunkPositions);
        }

        /// <summary>
        /// A null or empty title is logged as a warning and never sent. Any other string, including
        /// whitespace, is forwarded as is.
        /// </summary>
        private void HUDControllerOnRentedChunkTitleChanged(Vector2i position, string title)
        {
            SLogger.Log(SLogger.LogComponents.GUI, () => "Change title for: " + position + "; title: " + title);
            if (string.IsNullOrEmpty(title))
            {
                SLogger.LogWarning(() => "Tried to set empty chunk title");
                return;
            }

            ProcessActionService.ChangeRentedChunkTitle(position, title);
        }


        #region override

        /// <summary>
        /// Base room handling runs first. The rent UI switch follows the room's rentable setting,
        /// and the highlight options are pushed to the map controller only when renting is
        /// possible.
        /// </summary>
        protected override void ProcessEventServiceRoomUpdated(pRoom room)
        {
            base.ProcessEventServiceRoomUpdated(room);

            _hudController.ChunkRentEnabled = ToolsService.SetupProtocolSettings.IsMapRentable;
            if (ToolsService.SetupProtocolSettings.IsMapRentable)
            {
                MapController.TimeAutoHideMyChunks = OptionsService.Options.HighlightRentedChunks;
                MapController.EnableAutoHighlightMyChunks = OptionsService.Options.EnableAutoHighlightMyChunks;
            }
        }
      
        /// <summary>
        /// The inventory is filled from the server hotbar before base join handling runs. After it,
        /// health is fixed at 20, food is topped up to its maximum, and the player is placed at the
        /// server position.
        /// </summary>
        protected override void ProcessEventServiceOnJoinMapSucceeded(pPlayer playerInfo, long tick)
        {
            InitializePlayerInventory(null, playerInfo.hotbar);
            base.ProcessEventServiceOnJoinMapSucceeded(playerInfo, tick);

            PlayerController.Health = 20;
            PlayerController.FoodPoints = PlayerController.MaxFoodPoints;
            InitializePlayerMapPosition(playerInfo.position);
        }
        /// <summary>
        /// Runs the spawn check once the HUD exists, since deselection also clears HUD hotbar
        /// buttons.
        /// </summary>
        protected override void HUDControllerOnReady()
        {
            base.HUDControllerOnReady();
            CheckIfLandedInSpawnChunk();
        }
        /// <summary>
        /// Clears the selection in both the player state and the hotbar UI so the two stay in
        /// agreement.
        /// </summary>
        private void DeselectItemInPlayerHand()
        {
            PlayerController.DeselectCurrentItem();
            HUDController.DeselectAllHotbarButtons();
        }
        /// <summary>
        /// Positive offers a teleport to a free chunk and negative opens the map view; the choice
        /// is handled in TopNotificationDialogControllerOnClicked.
        /// </summary>
        protected override void ShowModifyRentedChunkRestrictionDialog()
        {
            TopNotificationService.ShowNotificationDialog(LangResources.Messages.RentedChunkMessage, LangResources.Common.TeleportToFreeChunk, LangResources.Windows.ViewMap, TopNotificationDialogControllerOnClicked,
                TopNotificationSource.ModifyRentedChunkRestriction);
        }
        /// <summary>
        /// The block highlight is cleared before acting on either choice. Positive teleports to the
        /// nearest rentable chunk, negative opens the rent window, and any other button type
        /// throws.
        /// </summary>
        private void TopNotificationDialogControllerOnClicked(TopNotificationSource topNotificationSource, WindowButtonType windowButtonType)
        {
            BlockInteractionController.HighlightBlock(false, Vector2.zero);
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    TeleportService.TeleportToNearestRentableChunk(true);
                    break;
                case WindowButtonType.Negative:
                    _hudController.ShowRentChunkWindow();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        /// <summary>
        /// Aims and shows the arrow. It points toward the closest free, own or bonus chunk when one
        /// exists, and otherwise toward the neighbouring chunk with the longest TTL.
        /// </summary>
        private void ShowDirectionArrowToClosestFreeChunk()
        {
            var closestChunkPos = FindClosestRentableChunkPos();
            if (closestChunkPos.HasValue)
            {
                // The position is nullable, so the difference is a nullable vector; the ?. and ??
                // forms fall back to 0. Each axis is then cut to its sign. For example, target
                // (5,2) and player (2,7) give (3,-5), which becomes (1,-1).
                var direction = closestChunkPos - PlayerController.ChunkPosition;
                direction = new Vector2i((direction?.X ?? 0) != 0 ? (direction?.X ?? 0) / MathU.Abs(direction?.X ?? 0) : 0, (direction?.Z ?? 0) != 0 ? (direction?.Z ?? 0) / MathU.Abs(direction?.Z ?? 0) : 0);
                DirectionArrowController.SetInitialRotate(GetRotationByDirection(direction ?? Vector2i.Zero));
            }
            else
            {
                // Fallback scan of the neighbours listed in Vector2i.Directions. Only a strictly
                // larger TTL replaces the pick, so ties keep the earlier neighbour. If no TTL is
                // above 0, Directions[0] stays.
                long maxTTL = 0;
                Vector2i freestDirection = Vector2i.Directions[0];
                for (int i = 0; i < Vector2i.Directions.Length; i++)
                {
                    var rentLeftTime = Map.GetChunk(PlayerController.ChunkPosition + Vector2i.Directions[i]).TTL;
                    if (rentLeftTime > maxTTL)
                    {
                        freestDirection = Vector2i.Directions[i];
                        maxTTL = rentLeftTime;
                    }
                }
                // Cuts each axis to -1, 0 or 1, the same sign reduction as the first branch.
                freestDirection = new Vector2i(freestDirection.X != 0 ? freestDirection.X / MathU.Abs(freestDirection.X) : 0, freestDirection.Z != 0 ? freestDirection.Z / MathU.Abs(freestDirection.Z) : 0);

                Vector3 rotation = GetRotationByDirection(freestDirection);
                DirectionArrowController.SetInitialRotate(rotation);
            }
            // The arrow is shown in both branches, after its rotation is set.
            DirectionArrowController.ShowView();
        }

        /// <summary>
        /// The Closed handler is attached before the dialog opens and removes itself when it fires.
        /// Controls stay disabled until a button choice re-enables them or starts a teleport.
        /// </summary>
        protected override void ShowSpawnZoneRestrictionMessage()
        {
            WindowsService.ThreeButtonsDialogWindowController.Closed += BuildInSpawnRentChunksQuestionDialogClosed;
            var isRentableChunkAvailable = ToolsService.SetupProtocolSettings.IsMapRentable && IsRentableChunkAvailable();
            WindowsService.ThreeButtonsDialogWindowController.ShowChangeInSpawnZoneWithRentableChunksAvailableDialog(isRentableChunkAvailable);
            SetControlsState(false);
        }

        /// <summary>
        /// Scans every chunk in the inclusive map bounds in x-major order and returns true at the
        /// first Free one. Unlike FindClosestRentableChunkPos it does not skip stub chunks and
        /// counts only Free status.
        /// </summary>
        private bool IsRentableChunkAvailable()
        {
            for (int x = Map.MinChunk.X; x <= Map.MaxChunk.X; x++)
                for (int z = Map.MinChunk.Z; z <= Map.MaxChunk.Z; z++)
                {
                    IChunk chunk = Map.GetChunk(new Vector2i(x, z));
                    if (chunk.RentStatus == ChunkRentStatus.Free)
                        return true;
                }
            return false;
        }

        /// <summary>
        /// Availability is computed again at close time, not reused from when the dialog was shown.
        /// The handler detaches first, so it runs once per dialog.
        /// </summary>
        private void BuildInSpawnRentChunksQuestionDialogClosed(WindowButtonType windowButtonType)
        {
            var isRentableChunkAvailable =
                ToolsService.SetupProtocolSettings.IsMapRentable && IsRentableChunkAvailable();
            WindowsService.ThreeButtonsDialogWindowController.Closed -= BuildInSpawnRentChunksQuestionDialogClosed;
            switch (windowButtonType)
            {
                // Positive opens the rent window when a free chunk exists, otherwise it teleports
                // to the nearest rentable chunk. Neutral always teleports.
                case WindowButtonType.Positive:
                    if (isRentableChunkAvailable)
                    {
                        _hudController.ShowRentChunkWindow();
                    }
                    else
                    {
                        TeleportService.TeleportToNearestRentableChunk(true);
                    }
                    break;
                // Only the negative choice re-enables controls directly.
                case WindowButtonType.Negative:
                    SetControlsState(true);
                    break;
                case WindowButtonType.Neutral:
                    TeleportService.TeleportToNearestRentableChunk(true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Same aiming as the first branch of ShowDirectionArrowToClosestFreeChunk, with no
        /// fallback and no ShowView. When no candidate chunk exists, the arrow keeps its previous
        /// rotation.
        /// </summary>
        private void SetDirectionArrowRotation()
        {
            var closestChunkPos = FindClosestRentableChunkPos();
            if (closestChunkPos.HasValue)
            {
                var direction = closestChunkPos - PlayerController.ChunkPosition;
                direction = new Vector2i((direction?.X ?? 0) != 0 ? (direction?.X ?? 0) / MathU.Abs(direction?.X ?? 0) : 0, (direction?.Z ?? 0) != 0 ? (direction?.Z ?? 0) / MathU.Abs(direction?.Z ?? 0) : 0);
                DirectionArrowController.SetInitialRotate(GetRotationByDirection(direction ?? Vector2i.Zero));
            }
        }

        /// <summary>
        /// TTL text is picked in this order: rent time left when above 0, then "0" for a spawn-zone
        /// chunk, otherwise the chunk's TTL string. It is recomputed only when the block changed,
        /// then the base updates the rest.
        /// </summary>
        protected override void UpdatePositionInfo(Vector2i chunkPosition, float yaw, Vector3 localPosition, bool changedBlock = true)
        {
            var chunk = Map.GetChunk(chunkPosition);
            var rentStatus = chunk.RentStatus;
            if (changedBlock)
            {
                _currentTtlValue = (chunk.RentLeftTime > 0 ? chunk.StringRentLeftTime : rentStatus == ChunkRentStatus.SpawnZone ? "0" : chunk.StringTTL);
                _hudController.UpdateTTLInfo(_currentTtlValue, rentStatus);
            }

            base.UpdatePositionInfo(chunkPosition, yaw, localPosition, changedBlock);
        }

        /// <summary>
        /// The base always receives pMovementType.Walk, whatever movement type was passed in. The
        /// chunk logic below runs only when the player entered a new block.
        /// </summary>
        protected override void PlayerControllerOnTransformChanged(
            Vector3 at, float yaw, float pitch,
            long movedAtTime, bool changedBlock,
            bool? isLanding, pMovementType? movementType)
        {
            base.PlayerControllerOnTransformChanged(at, yaw, pitch, movedAtTime, changedBlock, isLanding, pMovementType.Walk);
            var mapPosition = Vector3i.Unity2MapPosition(at);
            var chunkPosition = Chunk.ToChunkPosition(mapPosition);
            if (!changedBlock) return;
            var chunk = Map.GetChunk(chunkPosition);

            // Deselects on the first block of a spawn-zone visit only if an item is held. Leaving
            // the zone clears the latch, so the next entry deselects again.
            if (chunk.RentStatus == ChunkRentStatus.SpawnZone)
            {
                if (PlayerController.CurrentItem != null && !_playerWasInSpawnChunk)
                {
                    _playerWasInSpawnChunk = true;
                    DeselectItemInPlayerHand();
                }
            }
            else
            {
                _playerWasInSpawnChunk = false;
            }

            // While the arrow is visible, reaching a free, own or bonus chunk closes it and shows
            // a leave-zone notification, worded by whether the map is rentable. Any other chunk
            // re-aims the arrow.
            if (!DirectionArrowIsShown) return;
            if (chunk.RentStatus == ChunkRentStatus.Free
                || chunk.RentStatus == ChunkRentStatus.RentedByCurrentPlayer
                || chunk.RentStatus == ChunkRentStatus.BonusChunk)
            {
                DirectionArrowController.Close(false);
                TopNotificationService.ShowNotification(ToolsService.SetupProtocolSettings.IsMapRentable ? LangResources.Messages.LeftSpawnZoneMessage
                    : LangResources.Game.CreativeSpawnOccupiedZoneLeave, TopNotificationSource.None, null, true, false, true, false, string.Empty);
            }
            else
            {
                SetDirectionArrowRotation();
            }
        }

        /// <summary>
        /// Three cases. Tapping the already selected hotbar slot deselects it and sends an empty
        /// item. Tapping the current slot when it is not selected, or from outside the hotbar,
        /// selects it and sends its stack. Any other slot goes to the base.
        /// </summary>
        protected override void HudControllerOnToolButtonClicked(IToolButton toolButton, bool hotbarClicked)
        {
            if (hotbarClicked && PlayerController.CurrentItemSlot == toolButton.Index && toolButton.Selected)
            {
                PlayerController.DeselectCurrentItem();
                ProcessActionService.HandAction(ActionType.ChangeItem, new pItem());
                _hudController.DeselectHotbarButton(toolButton);
            }
            else if (PlayerController.CurrentItemSlot == toolButton.Index)
            {
                PlayerController.SelectCurrentItem();
                ProcessActionService.HandAction(ActionType.ChangeItem, toolButton.ItemStack.ToPItem());
                _hudController.UpdateHotBar(toolButton.Index);
            }
            else
                base.HudControllerOnToolButtonClicked(toolButton, hotbarClicked);
        }
        /// <summary>
        /// Returns arrow angles with pitch fixed at 90 and a yaw taken relative to the head yaw.
        /// The Equals tests are covered by the sign tests beside them. Straight directions give +Z
        /// 90, -Z -90, +X 180, -X 0, and zero 0, each minus head yaw.
        /// </summary>
        private Vector3 GetRotationByDirection(Vector2i direction)
        {
            if (direction.Equals(new Vector2i(0, 1)) ||
                direction.X == 0 && direction.Z > 0)
            {
                return new Vector3(90, 90 - PlayerController.HeadRotation.y, 0);
            }
            if (direction.Equals(new Vector2i(0, -1)) ||
                direction.X == 0 && direction.Z < 0)
            {
                return new Vector3(90, -90 - PlayerController.HeadRotation.y, 0);
            }
            if (direction.Equals(new Vector2i(1, 0)) ||
                direction.X > 0 && direction.Z == 0)
            {
                return new Vector3(90, 180 - PlayerController.HeadRotation.y, 0);
            }
            if (direction.Equals(new Vector2i(-1, 0)) ||
                direction.X < 0 && direction.Z == 0)
            {
                return new Vector3(90, 0 - PlayerController.HeadRotation.y, 0);
            }
            if (direction.Equals(Vector2i.Zero))
            {
                return new Vector3(90, 0 - PlayerController.HeadRotation.y, 0);
            }
            // Diagonals use atan of Z/X in degrees. With head yaw 0: (1,1) gives 90+45=135, (1,-1)
            // gives 180-(-45)=225, (-1,1) gives 0-(-45)=45, and (-1,-1) gives 0-45=-45.
            var tgAngle = 1F * direction.Z / (1F * direction.X);
            if (direction.X > 0 && direction.Z > 0)
            {
                return new Vector3(90, 90 + MathU.Atan(tgAngle) * Mathf.Rad2Deg - PlayerController.HeadRotation.y, 0);
            }
            if (direction.X > 0 && direction.Z < 0)
            {
                return new Vector3(90, 180 - MathU.Atan(tgAngle) * Mathf.Rad2Deg - PlayerController.HeadRotation.y, 0);
            }
            if (direction.X < 0 && direction.Z > 0)
            {
                return new Vector3(90, 0 - MathU.Atan(tgAngle) * Mathf.Rad2Deg - PlayerController.HeadRotation.y, 0);
            }
            else return new Vector3(90, 0 - MathU.Atan(tgAngle) * Mathf.Rad2Deg - PlayerController.HeadRotation.y, 0);
        }

        /// <summary>
        /// Scans all chunks in the map bounds, skipping stubs, for the nearest free, own or bonus
        /// chunk. The result is null when none exists. The comparison is strict, so on equal
        /// distance the first chunk in x-then-z order wins.
        /// </summary>
        private Vector2i? FindClosestRentableChunkPos()
        {
            Vector2i? closestChunkPos = null;
            var distance = Int32.MaxValue;

            for (int x = Map.MinChunk.X; x <= Map.MaxChunk.X; x++)
                for (int z = Map.MinChunk.Z; z <= Map.MaxChunk.Z; z++)
                {
                    var chunk = Map.GetChunk(new Vector2i(x, z));
                    if(chunk.IsStub)
                        continue;
                    if (chunk.RentStatus == ChunkRentStatus.Free
                      || chunk.RentStatus == ChunkRentStatus.RentedByCurrentPlayer
                      || chunk.RentStatus == ChunkRentStatus.BonusChunk)
                    {
                        // The target is the chunk's centre column at the player's own height, so
                        // height adds nothing to the Manhattan distance to the player's block.
                        var distancePlayerChunk = Vector2i.ManhattanDistance(PlayerController.Position3I, Chunk.ToWorldPosition(chunk.Position, Chunk.Width / 2, PlayerController.Position3I.Y, Chunk.Depth / 2));
                        if (distance > distancePlayerChunk)
                        {
                            closestChunkPos = chunk.Position;
                            distance = distancePlayerChunk;
                        }
                    }
                }

            return closestChunkPos;
        }

        /// <summary>
        /// After the base rejoin, the first hotbar slot becomes the current item, passing false as
        /// the second argument.
        /// </summary>
        protected override void ProcessEventServiceOnMapRejoined(pPlayer playerInfo, List<pChunkPosition> pChunkPositions, long tick)
        {
            base.ProcessEventServiceOnMapRejoined(playerInfo, pChunkPositions, tick);

            PlayerController.SetCurrentItemSlot(
                PlayerController.InventoryController.Inventory.HotBar[0], false);
        }

        /// <summary>
        /// The rent-window, title, sharing, rent result, options and pending-chunk handlers are
        /// attached here, then the base subscribes its own.
        /// </summary>
        protected override void Subscribe()
        {
            _hudController.RentChunkDisplayed += HUDControllerOnRentChunkDisplayed;
            _hudController.RentChunkClosed += HUDControllerOnRentChunkClosed;
            _hudController.RentChunksClicked += HUDControllerOnRentChunksClicked;
            _hudController.RentedChunkTitleChanged += HUDControllerOnRentedChunkTitleChanged;
            _hudController.RemoveChunkRent += HUDControllerOnRemoveChunkRent;
            _hudController.HighlightChunkClicked += HudControllerOnHighlightChunkClicked;
            _hudController.ChunkSharingOptionChanged += HUDControllerOnChunkSharingOptionChanged;
            ProcessEventService.RentChunksSucceeded += ProcessEventServiceOnRentChunksSucceeded;
            ProcessEventService.RentChunksFailed += ProcessEventServiceOnRentChunksFailed;
            OptionsService.ChangeTimeAutoHideMyChunks += OptionsServiceOnChangeTimeAutoHideMyChunks;
            OptionsService.ChangeEnableAutoHighlightMyChunks += OptionsServiceOnChangeEnableAutoHighlightMyChunks;
            MapController.AllPendingChunksReceived += MapControllerOnAllPendingChunksReceived;
            base.Subscribe();
        }

        /// <summary>
        /// The rent window is refreshed around the central chunk on the main thread once all
        /// pending chunks have arrived.
        /// </summary>
        private void MapControllerOnAllPendingChunksReceived()
        {
            ThreadController.AddTaskToMainThread(() =>
                _hudController.RefreshRentChunkWindow(Map.CentralChunk));
        }


        /// <summary>
        /// The sharing choice is sent straight to the server action with no local state change.
        /// </summary>
        private void HUDControllerOnChunkSharingOptionChanged(bool isSharingChunksWithFriends)
        {
            ProcessActionService.ChangeChunkSharing(isSharingChunksWithFriends);
        }

        /// <summary>
        /// Unlike the room-update path, this mirrors the option even when the map is not rentable.
        /// </summary>
        private void OptionsServiceOnChangeEnableAutoHighlightMyChunks()
        {
            MapController.EnableAutoHighlightMyChunks = OptionsService.Options.EnableAutoHighlightMyChunks;
        }

        /// <summary>
        /// The map controller's auto-hide time is copied from the HighlightRentedChunks option.
        /// </summary>
        private void OptionsServiceOnChangeTimeAutoHideMyChunks()
        {
            MapController.TimeAutoHideMyChunks = OptionsService.Options.HighlightRentedChunks;
        }

        /// <summary>
        /// When all chunks are loaded, the rented-in-look-radius check runs. After the first chunk
        /// loads, the nearby-ownership and spawn-landing checks run. All of these are queued on the
        /// main thread, and the base is called for every state.
        /// </summary>
        protected override void TeleportServiceOnAllRequestedChunksLoaded(TeleportChunkLoadState teleportChunkLoadState)
        {
            switch (teleportChunkLoadState)
            {
                case TeleportChunkLoadState.AllChunkLoaded:
                    ThreadController.AddTaskToMainThread(MapController.CheckWhetherRentedChunksIntoLookRadius);
                    break;
                case TeleportChunkLoadState.FirstChunkLoaded:
                    ThreadController.AddTaskToMainThread(MapController.CheckWhetherNearbyChunksAreMine);
                    ThreadController.AddTaskToMainThread(CheckIfLandedInSpawnChunk);
                    break;
            }
            base.TeleportServiceOnAllRequestedChunksLoaded(teleportChunkLoadState);
        }

        /// <summary>
        /// Sets the latch in both directions so movement handling starts from the right state after
        /// a teleport or HUD start. It deselects whenever the player stands in the spawn zone.
        /// </summary>
        private void CheckIfLandedInSpawnChunk()
        {
            if (Map.GetChunk(PlayerController.ChunkPosition).RentStatus == ChunkRentStatus.SpawnZone)
            {
                DeselectItemInPlayerHand();
                _playerWasInSpawnChunk = true;
            }
            else
            {
                _playerWasInSpawnChunk = false;
            }
        }

        /// <summary>
        /// A refused access opens the private-chunk dialog with a one-shot Closed handler and skips
        /// the base handling. Every other error goes to the base.
        /// </summary>
        protected override void TeleportServiceOnTeleportFailed(ActionError actionError)
        {
            if (actionError == ActionError.ChunkAccessRefusedForTeleport)
            {
                WindowsService.DialogWindowController.Closed += PrivateChunkRestrictionOnTeleportDialogOnClosed;
                WindowsService.DialogWindowController.ShowPrivateChunkRestrictionOnTeleport();
                return;
            }

            base.TeleportServiceOnTeleportFailed(actionError);
        }

        /// <summary>
        /// Detaches first so one dialog triggers one response. Positive also shows the arrow to the
        /// closest free chunk. All accepted buttons re-enable controls, and any other value throws.
        /// </summary>
        private void PrivateChunkRestrictionOnTeleportDialogOnClosed(WindowButtonType buttonType)
        {
            WindowsService.DialogWindowController.Closed -= PrivateChunkRestrictionOnTeleportDialogOnClosed;
            switch (buttonType)
            {
                case WindowButtonType.Positive:
                    ShowDirectionArrowToClosestFreeChunk();
                    SetControlsState(true);
                    break;
                case WindowButtonType.Negative:
                case WindowButtonType.Neutral:
                    SetControlsState(true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("buttonType", buttonType, null);
            }
        }

        /// <summary>
        /// A successful teleport makes the arrow obsolete, so it is closed without waiting for a
        /// chunk check.
        /// </summary>
        protected override void TeleportServiceOnTeleportSucceeded(pMapPosition mapPosition)
        {
            base.TeleportServiceOnTeleportSucceeded(mapPosition);

            if (DirectionArrowIsShown)
                DirectionArrowController.Close(false);
        }

        /// <summary>
        /// The HUD toggle passes straight to the map controller, which raises
        /// HighlightPlayerRentedChunksChanged back to the dropdown.
        /// </summary>
        private void HudControllerOnHighlightChunkClicked(bool enableHighlighting)
        {
            MapController.HighlightPlayersRentedChunks(enableHighlighting);
        }
        /// <summary>
        /// Four errors map to their own messages. Any other value throws ArgumentException out of
        /// the event handler.
        /// </summary>
        private void ProcessEventServiceOnRentChunksFailed(ActionError actionError)
        {
            switch (actionError)
            {
                case ActionError.InsufficientFunds:
                    WindowsService.MessageWindowController.ShowInsufficientFundsErrorMessage();
                    break;
                case ActionError.RentSpawnChunks:
                    WindowsService.MessageWindowController.ShowSpawnZoneRentRestrictionError();
                    break;
                case ActionError.RentBlockedChunks:
                    WindowsService.MessageWindowController.ShowForbiddenRentZoneError();
                    break;
                case ActionError.ChunkAccessRefused:
                    WindowsService.MessageWindowController.ShowPrivateChunkRestrictionError();
                    break;
                default:
                    throw new ArgumentException("Action Error type not expected: " + actionError);
            }
        }
        /// <summary>
        /// After a rent succeeds, the HUD is updated, highlighting is redone, ownership near the
        /// player is checked again, and the fact that the player once rented is stored in options.
        /// </summary>
        private void ProcessEventServiceOnRentChunksSucceeded()
        {
            _hudController.ProcessRentChunkSucceededEvent();
            MapController.RehighlightPlayersRentedChunks();
            MapController.CheckWhetherNearbyChunksAreMine();
            OptionsService.SetHadEverRentedChunk(true);
        }

        /// <summary>
        /// An empty position list or a day count of exactly 0 is logged as an error and not sent.
        /// Any other count is forwarded with the offset flag.
        /// </summary>
        private void HUDControllerOnRentChunksClicked(int days, List<Vector2i> chunkPositions, bool removeCoordinatesOffset = false)
        {
            if (chunkPositions.Count == 0)
            {
                SLogger.LogError(SLogger.LogComponents.Errors, "Tried to send empty chunk list for rent!");
                return;
            }

            if (days == 0)
            {
                SLogger.LogError(SLogger.LogComponents.Errors, "Tried to rent chunks for 0 days!");
                return;
            }

            ProcessActionService.RentChunks(chunkPositions, days, removeCoordinatesOffset: removeCoordinatesOffset);
        }

        /// <summary>
        /// Opening the rent window turns on the chunklet renderer and rebuilds it for the window.
        /// Closing it only rebuilds with false and does not turn the renderer off.
        /// </summary>
        private void HUDControllerOnRentChunkDisplayed()
        {
            MapController.EnableChunkletsRenderer(true);
            MapController.RebuildChunkletsForRentWindow(true);
        }

        private void HUDControllerOnRentChunkClosed()
        {
            MapController.RebuildChunkletsForRentWindow(false);
        }

        /// <summary>
        /// Fly mode is stored in options before the base applies it, so
        /// MapControllerOnInitialBuildChunksCompleted can restore it.
        /// </summary>
        protected override void UserInputServiceOnFlyModeSet(bool isFlying)
        {
            OptionsService.SetIsFlying(isFlying);
            base.UserInputServiceOnFlyModeSet(isFlying);
        }
        /// <summary>
        /// A chunk counts as bonus when its position, with the coordinate offset removed, is in the
        /// rent model's list. This overrides the rent status the base set, then the HUD rentability
        /// view is refreshed.
        /// </summary>
        protected override void RentableCheckerOnUpdatedChunkMetadata(IChunk chunk)
        {
            base.RentableCheckerOnUpdatedChunkMetadata(chunk);
            if (_rentChunkService.Model.BonusChunksPositions.Contains(ToolsService.CoordinatesOffsetService.RemoveOffset(chunk.Position)))
            {
                chunk.RentStatus = ChunkRentStatus.BonusChunk;
            }
            _hudController.RefreshChunkRentability(chunk);
        }

        /// <summary>
        /// States other than fully loaded return before the base runs. Once all chunks are loaded,
        /// the main thread checks look-radius rentals, restores the current item, and sends it as a
        /// hand action when one exists.
        /// </summary>
        protected override void MapControllerOnAllRequestedChunksLoadedAfterRestoreSession(
            TeleportChunkLoadState teleportChunkLoadState)
        {
            if (teleportChunkLoadState != TeleportChunkLoadState.AllChunkLoaded)
                return;

            base.MapControllerOnAllRequestedChunksLoadedAfterRestoreSession(teleportChunkLoadState);

            ThreadController.AddTaskToMainThread(() =>
            {
                MapController.CheckWhetherRentedChunksIntoLookRadius();
                PlayerController.InitializeCurrentItem(PlayerController.CurrentItemSlot, false);

                if (PlayerController.CurrentItem != null)
                    ProcessActionService.HandAction(ActionType.ChangeItem, PlayerController.CurrentItem.ToPItem());
            });
        }

        /// <summary>
        /// FPS recording restarts only when the options interval is above 0. The player is
        /// initialized and its saved fly mode applied before the base completes the build.
        /// </summary>
        protected override void MapControllerOnInitialBuildChunksCompleted()
        {
            AverageFps.Reset();
            if (OptionsService.Options.AverageFPSInterval > 0)
            {
                AverageFps.StartRecord();
            }
            PlayerController.Initialize(true);
            PlayerController.FlyModeSet(OptionsService.Options.IsFlying);
            base.MapControllerOnInitialBuildChunksCompleted();
        }

        /// <summary>
        /// Always false, so entity clicks never take effect in this mode.
        /// </summary>
        protected override bool CheckOnEntityClicked(Vector2 fingerPosition, bool sendAction = false)
        {
            return false;
        }

        /// <summary>
        /// Always false, so block taps are never blocked by enemies.
        /// </summary>
        protected override bool CheckIntersectionBetweenBlockAndEnemies(Vector2 fingerPosition)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Runs on the main thread. An expired chunk gets its rentability recomputed and the
        /// highlights redrawn. Both cases show a top notification and a system chat line from
        /// "Admin", formatted with red as hex and the chunk title.
        /// </summary>
        private void AccountOnChunkExpiring(IRentedChunk rentedChunk, bool expired)
        {
            ThreadController.AddTaskToMainThread(() =>
            {
                if (expired)
                {
                    var chunk = Map.GetChunk(rentedChunk.Position);
                    SetChunkRentabilityType(chunk); 
                    MapController.RehighlightPlayersRentedChunks();
                }
                TopNotificationService.ShowNotification(expired ? LangResources.ChunkRent.Expired : LangResources.ChunkRent.Expiring, TopNotificationSource.None, null, true, true, true, false, string.Empty);
                HUDController.AddChatMessage(ChatMessageType.System, null, "Admin", string.Format(expired ? LangResources.ChunkRent.ChatExpired : LangResources.ChunkRent.ChatExpiring, UnityEngine.Color.red.ToHex(),rentedChunk.Title));
            });
        }
        /// <summary>
        /// Map support is switched off in owned rooms and on otherwise.
        /// </summary>
        public override void JoinMap(pRoom room, int modeId, long friendId = long.MinValue)
        {
            base.JoinMap(room, modeId, friendId);

            _hudController.SetMapSupport(!room.IsOwnedRoom());
        }
        /// <summary>
        /// Unlike the join path, the inventory is filled after the base rejoin. Health and food are
        /// then reset to 20 and the maximum.
        /// </summary>
        public override void RejoinMap(pPlayer playerInfo, List<pChunkPosition> pChunkPositions, long tick, pRoom room)
        {
            base.RejoinMap(playerInfo, pChunkPositions, tick, room);

            InitializePlayerInventory(null, playerInfo.hotbar);

            PlayerController.Health = 20;
            PlayerController.FoodPoints = PlayerController.MaxFoodPoints;
        }

        /// <summary>
        /// The handlers are detached before the base release, and the rent chunk service is added
        /// to the returned list.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            _hudController.RentChunkDisplayed -= HUDControllerOnRentChunkDisplayed;
            _hudController.RentChunkClosed -= HUDControllerOnRentChunkClosed;
            _hudController.RentChunksClicked -= HUDControllerOnRentChunksClicked;
            _hudController.RentedChunkTitleChanged -= HUDControllerOnRentedChunkTitleChanged;
            _hudController.RemoveChunkRent -= HUDControllerOnRemoveChunkRent;
            _hudController.HighlightChunkClicked -= HudControllerOnHighlightChunkClicked;
            _hudController.ChunkSharingOptionChanged -= HUDControllerOnChunkSharingOptionChanged;
            ProcessEventService.SetChunkTitleFailed -= ProcessEventServiceOnSetChunkTitleFailed;
            ProcessEventService.SetChunkTitleSucceeded -= ProcessEventServiceOnSetChunkTitleSucceeded;
            ProcessEventService.RentChunksSucceeded -= ProcessEventServiceOnRentChunksSucceeded;
            ProcessEventService.RentChunksFailed -= ProcessEventServiceOnRentChunksFailed;
            MapController.AllPendingChunksReceived -= MapControllerOnAllPendingChunksReceived;
            _rentChunkService.ChunkExpiring -= AccountOnChunkExpiring;
            MapController.RentedChunksInLookRadiusChanged -= MapControllerOnRentedChunksInLookRadiusChanged;
            MapController.HighlightPlayerRentedChunksChanged -= MapControllerOnHighlightPlayerRentedChunksChanged;
            OptionsService.ChangeTimeAutoHideMyChunks -= OptionsServiceOnChangeTimeAutoHideMyChunks;
            OptionsService.ChangeEnableAutoHighlightMyChunks -= OptionsServiceOnChangeEnableAutoHighlightMyChunks;
            var releasables = base.Release();
            releasables.Add(_rentChunkService);
            return releasables;
        }

        /// <summary>
        /// The request is stored in LastTeleportAction so it can be replayed with the current
        /// IgnoreTimeLimit, which each run resets to false. It is executed at once.
        /// </summary>
        private void HUDControllerOnTeleportToChunk(Vector2i chunkPos)
        {
            LastTeleportAction = () =>
            {
                TeleportService.TeleportToChunk(chunkPos,IgnoreTimeLimit);
                ConnectionManager.ProcessSpinnerInterrupt(true);
                IgnoreTimeLimit = false;
            };
            LastTeleportAction();
        }

        /// <summary>
        /// Same pattern as the chunk teleport, targeting the spawn.
        /// </summary>
        private void HUDControllerOnTeleportToSpawn()
        {
            LastTeleportAction = () =>
            {
                TeleportService.TeleportToSpawn(IgnoreTimeLimit);
                ConnectionManager.ProcessSpinnerInterrupt(true);
                IgnoreTimeLimit = false;
            };
            LastTeleportAction();
        }
    }
}
