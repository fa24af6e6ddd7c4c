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
using Planet.Model.Entity;
using Planet.Model.Entity.TileEntity;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.Options;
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
using Planet.Service.UserInput;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using Planet.View;
using Planet.View.Shared.ToolButton;
using protocol;
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Game
{
    /// <summary>
    /// Survival game: the player's life, food, air, armour and battle state from the server are
    /// shown on the HUD; a dead player is offered a respawn. Blocks with a window (chests,
    /// furnaces, brewing stands) are opened through the server, the workbench and the private
    /// chest on the spot; items are moved, dropped and worn through the HUD's toolbox. A tap on a
    /// living entity strikes it. A recipe crafted in the craft window is sent to the server.
    /// </summary>
    public class SurvivalGameProcessController : GameProcessController
    {
        private readonly IEntityInteractionService _entityInteractionService;
        private readonly ITileEntityFactory _tileEntityFactory;
        private readonly ICraftRecipesService _craftRecipesService;
        private ISurvivalHUDController _hudController;
        private ITileEntity _openedTileEntity;
        private bool _respawning;
        // The item types this player dropped offline whose items have not come yet.
        private readonly List<int> _offlineDrops = new List<int>();

        public SurvivalGameProcessController(IProcessEventService processEventService, IProcessActionService processActionService,
            IEntityPoolService entityPoolService, IEnvironmentController environmentController,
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
            IAdsManager adsManager, ITopNotificationService topNotificationService, IRewardService rewardService)
            : base(processEventService, processActionService, entityPoolService, environmentController, mapController,
                progressBarController, userInputService, toolsService, blockInteractionController, teleportService,
                connectionManager, playerController, hudController, windowsService, optionsService, blocksProcessService,
                map, account, audioListenerService, modalViewStack, viewStack, spinnerController, threadController,
                mediaShareService, facebookService, itemStackFactory, particleGeneratorService, atlasResources, accountController,
                animateTexturesService, directionArrowControllerFactory, delayedStartLauncher, audioController, averageFps,
                adsManager, topNotificationService, rewardService)
        {
            _hudController = hudController;
            _entityInteractionService = entityInteractionService;
            _tileEntityFactory = tileEntityFactory;
            _craftRecipesService = craftRecipesService;
        }

        protected override GameType Type
        {
            get { return GameType.Survival; }
        }

        public override IList<IReleasable> Release()
        {
            Unsubscribe();
            IList<IReleasable> releasable = base.Release();
            releasable.Add(_entityInteractionService);
            _hudController = null;
            _openedTileEntity = null;
            return releasable;
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            _hudController.DropItem += HUDControllerOnDropItem;
            _hudController.ArmorChanged += HUDControllerOnArmorChanged;
            _hudController.TileEntitySlotClicked += HUDControllerOnTileEntitySlotClicked;
            _hudController.ToolboxWindowClosed += HUDControllerOnToolboxWindowClosed;
            _hudController.PlayerRespawn += HUDControllerOnPlayerRespawn;
            BlockInteractionController.OpenEntity += BlockInteractionControllerOnOpenEntity;
            ProcessEventService.MyPlayerUpdated += ProcessEventServiceOnMyPlayerUpdated;
            ProcessEventService.WeatherUpdated += EnvironmentController.ToggleWeatherState;
            PlayerController.EntityFalling += PlayerControllerOnEntityFalling;
            ProcessEventService.BlockEntityOpened += ProcessEventServiceOnBlockEntityOpened;
            ProcessEventService.BlockEntityUpdated += ProcessEventServiceOnBlockEntityUpdated;
            ProcessEventService.PrivateChestUpdated += ProcessEventServiceOnPrivateChestUpdated;
            ProcessEventService.CraftingSucceeded += ProcessEventServiceOnCraftingSucceeded;
            ProcessEventService.InventoryUpdated += ProcessEventServiceOnInventoryUpdated;
            ProcessEventService.ItemPickUpFailed += ProcessEventServiceOnItemPickUpFailed;
            ProcessEventService.MapEntityUpdated += ProcessEventServiceOnMapEntityUpdated;
            ToolsService.TimeController.Tick += PickUpDroppableItems;
            _craftRecipesService.CraftRecipe += CraftRecipesServiceOnCraftRecipe;
        }

        /// <summary>
        /// Dead, the player may come back where the world puts them, or leave the game.
        /// </summary>
        protected virtual void ShowRespawnDialog(Vector2i correctedChunkPosition)
        {
            WindowsService.DialogWindowController.ShowRespawnDialog(string.Format("({0},{1})",
                correctedChunkPosition.X, correctedChunkPosition.Z));
            WindowsService.DialogWindowController.Closed += RespawnDialogWindowControllerOnClosed;
        }

        protected void RespawnDialogWindowControllerOnClosed(WindowButtonType buttonType)
        {
            WindowsService.DialogWindowController.Closed -= RespawnDialogWindowControllerOnClosed;
            if (buttonType == WindowButtonType.Positive)
            {
                _respawning = true;
                ProcessActionService.RespawnAction();
            }
            else
            {
                LeaveGame();
            }
        }

        /// <summary>
        /// The join answer carries the survival player: its inventory, hotbar and hand slot set up
        /// the player's inventory and its dig speed the base of dig times, before the base join
        /// handling, and its state shows on the HUD.
        /// </summary>
        protected override void ProcessEventServiceOnJoinMapSucceeded(pPlayer playerInfo, long tick)
        {
            InitializePlayerInventory(playerInfo.inventory, playerInfo.hotbar);
            // The hand slot is picked as a hotbar click picks it; the item goes to the hand when
            // the player is set up after the first chunks.
            PlayerController.InventoryController.SetCurrentInventorySlot(playerInfo.hand_slot, true);
            PlayerController.BaseDigSpeed = playerInfo.dig_speed;
            base.ProcessEventServiceOnJoinMapSucceeded(playerInfo, tick);
            ProcessEventServiceOnMyPlayerUpdated(playerInfo);
        }

        /// <summary>
        /// The player's view and camera are set up once the first chunks are built, keeping the
        /// speed and jump the join answer gave.
        /// </summary>
        protected override void MapControllerOnInitialBuildChunksCompleted()
        {
            PlayerController.Initialize();
            base.MapControllerOnInitialBuildChunksCompleted();
        }

        /// <summary>
        /// The hotbar frames the hand slot once the HUD is up. A world saved with the player dead
        /// offers the respawn.
        /// </summary>
        protected override void HUDControllerOnReady()
        {
            base.HUDControllerOnReady();
            HUDController.UpdateHotBar(PlayerController.CurrentItemSlot, true);
            if (!PlayerController.IsAlive)
            {
                PlayerController.Die();
                ShowRespawnDialog(PlayerController.ChunkPosition);
            }
        }

        protected override bool CheckIntersectionBetweenBlockAndEnemies(Vector2 fingerPosition)
        {
            return _entityInteractionService.CheckIntersectionBetweenBlockAndEnemies(fingerPosition);
        }

        /// <summary>
        /// True when a living entity is under the touch; with sendAction the player strikes it, or
        /// uses the item in hand on it, once the attack has cooled down.
        /// </summary>
        protected override bool CheckOnEntityClicked(Vector2 fingerPosition, bool sendAction = false)
        {
            ILivingMapEntity entity = _entityInteractionService.FindEntityInteraction(fingerPosition);
            bool living = entity != null && !entity.Dead;
            if (!sendAction || !living || PlayerController.CurrentAttackTicks != 0)
            {
                return living;
            }

            IChunk chunk = Map.GetChunk(PlayerController.ChunkPosition);
            PlayerController.AttackAnimation();
            if (entity.CanBeAttacked(chunk.AttackMobsAllowed))
            {
                ItemStack item = PlayerController.CurrentItem;
                var mob = entity as IMobEntity;
                bool held = item != null && item.Item != null;
                // An empty hand is item 0.
                var result = mob != null ? mob.ApplyItem(held ? item.Item.Id : (short) 0, held ? item.ItemDamage : (short) 0) : ApplyItemResult.Hit;
                // A tamed animal of this player answers with SendCommand: it sits or stands up.
                if (result == ApplyItemResult.SendCommand && mob is ITamableMobEntity)
                {
                    ProcessActionService.EntityCommandAction(entity.Id, entity.ServerChunkPosition);
                }
                // A hungry cow or chicken answers its food with SendCommand; the server feeds it.
                else if (result == ApplyItemResult.Apply || result == ApplyItemResult.SendCommand)
                {
                    ProcessActionService.ApplyItemToEntityAction(entity.Id, entity.ServerChunkPosition, item.ToPItem());
                }
                else if (result == ApplyItemResult.Hit)
                {
                    ProcessActionService.HitEntityAction(entity.Id, entity.ServerChunkPosition);
                }
            }
            PlayerController.ResetAttackTicks();
            return true;
        }

        /// <summary>
        /// A touch held with food, a potion or milk in hand eats or drinks it once the eating time
        /// has passed, instead of digging.
        /// </summary>
        protected override void UserInputServiceOnDigStart(Vector2 fingerPosition)
        {
            if (PlayerController.ItemCanBeEaten)
            {
                BlockInteractionController.EatingStart(ToolsService.SetupProtocolSettings.EatingTime);
                return;
            }
            base.UserInputServiceOnDigStart(fingerPosition);
        }

        protected override ProcessBlockResult UserInputServiceOnDig(Vector2 fingerPosition, DigEventArgs digEventArgs)
        {
            if (!PlayerController.IsEating)
            {
                return base.UserInputServiceOnDig(fingerPosition, digEventArgs);
            }
            BlockInteractionController.TryToEatFood(digEventArgs);
            return ProcessBlockResult.Failed;
        }

        protected override void UserInputServiceOnDigStop()
        {
            if (PlayerController.IsEating)
            {
                BlockInteractionController.EatingStop();
            }
            base.UserInputServiceOnDigStop();
        }

        protected override void ShowSpawnZoneRestrictionMessage()
        {
            HUDController.AddSystemMessage(LangResources.ActionErrors.SpawnZoneRestriction, SystemMessagesType.Error);
        }

        private void Unsubscribe()
        {
            if (_hudController != null)
            {
                _hudController.DropItem -= HUDControllerOnDropItem;
                _hudController.ArmorChanged -= HUDControllerOnArmorChanged;
                _hudController.TileEntitySlotClicked -= HUDControllerOnTileEntitySlotClicked;
                _hudController.ToolboxWindowClosed -= HUDControllerOnToolboxWindowClosed;
                _hudController.PlayerRespawn -= HUDControllerOnPlayerRespawn;
            }
            if (BlockInteractionController != null)
            {
                BlockInteractionController.OpenEntity -= BlockInteractionControllerOnOpenEntity;
            }
            ProcessEventService.MyPlayerUpdated -= ProcessEventServiceOnMyPlayerUpdated;
            ProcessEventService.WeatherUpdated -= EnvironmentController.ToggleWeatherState;
            PlayerController.EntityFalling -= PlayerControllerOnEntityFalling;
            ProcessEventService.BlockEntityOpened -= ProcessEventServiceOnBlockEntityOpened;
            ProcessEventService.BlockEntityUpdated -= ProcessEventServiceOnBlockEntityUpdated;
            ProcessEventService.PrivateChestUpdated -= ProcessEventServiceOnPrivateChestUpdated;
            ProcessEventService.CraftingSucceeded -= ProcessEventServiceOnCraftingSucceeded;
            ProcessEventService.InventoryUpdated -= ProcessEventServiceOnInventoryUpdated;
            ProcessEventService.ItemPickUpFailed -= ProcessEventServiceOnItemPickUpFailed;
            ProcessEventService.MapEntityUpdated -= ProcessEventServiceOnMapEntityUpdated;
            ToolsService.TimeController.Tick -= PickUpDroppableItems;
            _craftRecipesService.CraftRecipe -= CraftRecipesServiceOnCraftRecipe;
        }

        /// <summary>
        /// Asks the server once for each drop within reach that is not locked for pick-up; the
        /// drop stays locked until the server answers.
        /// </summary>
        private void PickUpDroppableItems()
        {
            var entityPoolService = (ISurvivalEntityPoolService) EntityPoolService;
            // The game may have quit and been released earlier in the same tick, as the tutorial's portal does.
            if (PlayerController == null || !PlayerController.IsAlive)
            {
                return;
            }
            foreach (IMapEntity entity in _entityInteractionService.GetDroppableItemEntitiesNearPlayer())
            {
                if (entityPoolService.DropItemsLockedForPickUp.Add(entity.Id))
                {
                    ProcessActionService.PickItemAction(entity.Id, entity.ServerChunkPosition);
                }
            }
        }

        /// <summary>
        /// A drop that did not fit stays where it lies and may be tried again a little later.
        /// </summary>
        private void ProcessEventServiceOnItemPickUpFailed(ActionError actionError, long entityId)
        {
            if (actionError == ActionError.PlayerInventoryFull)
            {
                HUDController.AddSystemMessage(LangResources.Messages.PickUpInventoryIsFullWarning, SystemMessagesType.Warning);
            }
            ((ISurvivalEntityPoolService) EntityPoolService).DelayedUnlockItemPickup(entityId);
        }

        /// <summary>
        /// An item with no thrower, of a type this player dropped offline, is that drop: it is
        /// locked for pick-up as the item pool locks a signed-in player's drop.
        /// </summary>
        private void ProcessEventServiceOnMapEntityUpdated(pMapEntityUpdatedEvent @event)
        {
            pItemEntity item = @event.entity.item_entity;
            if (item == null || @event.source_entity_id != 0 || !_offlineDrops.Remove(item.item_stack.item.type))
            {
                return;
            }
            var entityPoolService = (ISurvivalEntityPoolService) EntityPoolService;
            entityPoolService.DropItemsLockedForPickUp.Add(@event.entity.entity_id);
            entityPoolService.DelayedUnlockItemPickup(@event.entity.entity_id);
        }

        /// <summary>
        /// Shows the stats the update carries on the HUD and applies its effects, speed, jump and
        /// burning; a player whose life runs out dies.
        /// </summary>
        private void ProcessEventServiceOnMyPlayerUpdated(pPlayer player)
        {
            bool wasAlive = PlayerController.IsAlive;
            if (player.healthSpecified)
            {
                PlayerController.Health = player.health;
                _hudController.SetHealth(player.health, PlayerController.IsPoisoned);
            }
            if (player.food_pointsSpecified)
            {
                PlayerController.FoodPoints = player.food_points;
                _hudController.SetHunger(player.food_points, PlayerController.IsFoodPoisoned);
            }
            if (player.oxygen_pointsSpecified)
            {
                PlayerController.OxygenValue = player.oxygen_points;
                _hudController.SetOxygen(player.oxygen_points);
            }
            if (player.armor_pointsSpecified)
            {
                PlayerController.ArmorValue = player.armor_points;
                _hudController.SetArmor(player.armor_points);
            }
            if (player.absorptionSpecified)
            {
                PlayerController.Absorption = player.absorption;
                _hudController.SetAbsorption(player.absorption);
            }
            if (player.status_effects != null)
            {
                PlayerController.UpdateStatusEffects(player.status_effects.status_effects);
                _hudController.UpdateStatusEffect(PlayerController.StatusEffectsList);
            }
            if (player.movement_speedSpecified)
            {
                PlayerController.MovementSpeed = player.movement_speed;
            }
            if (player.max_jump_heightSpecified)
            {
                PlayerController.JumpVelocity = MathU.Sqrt(2f * -ToolsService.SetupProtocolSettings.GravityAcceleration * player.max_jump_height);
            }
            if (player.is_burningSpecified)
            {
                PlayerController.SetBurningParticle(player.is_burning);
            }
            if (player.in_battle_till_tickSpecified)
            {
                long ticks = ToolsService.TimeController.Ticks;
                _hudController.SetBattleMode(player.in_battle_till_tick > ticks, player.in_battle_till_tick - ticks);
            }

            if (player.healthSpecified && player.health <= 0 && wasAlive)
            {
                PlayerController.Die();
                ShowRespawnDialog(PlayerController.ChunkPosition);
            }
            // The respawned player, back at full life, stands up from the death animation and moves again.
            else if (_respawning && player.healthSpecified && player.health > 0)
            {
                _respawning = false;
                PlayerController.RestoreCameraPosition();
                PlayerController.Enabled = true;
            }
        }

        /// <summary>
        /// A landing from above the safe height, out of water and lava, is reported to the server,
        /// which takes the damage.
        /// </summary>
        private void PlayerControllerOnEntityFalling(int fallDistance)
        {
            if (!PlayerController.CanReceiveFallDamage || fallDistance <= ToolsService.SetupProtocolSettings.SafeHeightToFall)
            {
                return;
            }
            Vector2 rotation = PlayerController.HeadRotation;
            ProcessActionService.FallAction(fallDistance, PlayerController.ChunkPosition, Chunk.ToLocalPosition(PlayerController.Position),
                (byte) MathU.RoundToInt(rotation.y * 40.76433f), (byte) MathU.RoundToInt(rotation.x * 40.76433f));
        }

        /// <summary>
        /// The workbench and the private chest open at once; other blocks ask the server.
        /// </summary>
        private void BlockInteractionControllerOnOpenEntity(Block block, Vector3i position)
        {
            if (block.Id == BlockFactory.WorkBenchId)
            {
                _hudController.ShowWorkbenchWindow();
                return;
            }
            if (block.Id == BlockFactory.EnderChestId)
            {
                IPrivateChestTileEntity privateChest = _tileEntityFactory.CreatePrivateChestTileEntity();
                privateChest.Initialize(PlayerController.InventoryController.Inventory.PrivateChestInventory);
                _openedTileEntity = privateChest;
                _hudController.ShowTileEntityWindow(privateChest);
                return;
            }
            ProcessActionService.OpenEntityAction(Chunk.ToLocalPosition(position), Chunk.ToChunkPosition(position));
        }

        private void ProcessEventServiceOnBlockEntityOpened(pBlockEntity blockEntity)
        {
            ITileEntity tileEntity = _tileEntityFactory.CreateTileEntity(blockEntity.type);
            tileEntity.Initialize(blockEntity);
            _openedTileEntity = tileEntity;
            _hudController.ShowTileEntityWindow(tileEntity);
        }

        private void ProcessEventServiceOnBlockEntityUpdated(pBlockEntity blockEntity)
        {
            if (_openedTileEntity == null || _openedTileEntity.Type == TileEntityType.PrivateChest)
            {
                return;
            }
            _openedTileEntity.Initialize(blockEntity);
            _hudController.UpdateTileEntityView(_openedTileEntity);
        }

        private void ProcessEventServiceOnPrivateChestUpdated(int slot, pItemStack itemStack)
        {
            var privateChest = _openedTileEntity as IPrivateChestTileEntity;
            if (privateChest == null)
            {
                return;
            }
            // An item type of 0 is an empty slot.
            ItemStack stack = itemStack == null || itemStack.item == null || itemStack.item.type == 0
                ? null
                : ItemStackFactory.CreateItemStack(itemStack.item.type, (byte) itemStack.size, itemStack.item.metadata, itemStack.item.rgb);
            privateChest.UpdateSlot(stack, slot);
            _hudController.UpdateTileEntityView(privateChest);
        }

        private void ProcessEventServiceOnCraftingSucceeded()
        {
            _hudController.UpdateCraftWindow(true);
        }

        /// <summary>
        /// Online, the server's slots are written into the player's inventory; the in-process
        /// servers (singleplayer, tutorial) change it themselves before they report.
        /// </summary>
        private void ProcessEventServiceOnInventoryUpdated(List<int> slots, List<pItemStack> itemStacks, bool needToRemove)
        {
            // Each slot takes the stack the server names (none for type 0 or size 0), so the hotbar and the
            // windows that show the slot follow.
            for (int i = 0; i < slots.Count; i++)
            {
                pItem item = itemStacks[i].item;
                PlayerController.InventoryController.UpdateInventorySlot(item == null || item.type == 0 || itemStacks[i].size == 0 ? null
                    : ItemStackFactory.CreateItemStack(item.type, (byte)itemStacks[i].size, item.metadata, item.rgb), slots[i]);
            }
            _hudController.UpdateCraftWindow();
            _hudController.UpdateWeaponInArmorWindow();
            if (_openedTileEntity != null)
            {
                _hudController.UpdateTileEntityView(_openedTileEntity);
            }
        }

        private void CraftRecipesServiceOnCraftRecipe(int recipeId)
        {
            ProcessActionService.CraftItemAction(recipeId);
        }

        private void HUDControllerOnDropItem(ItemStack itemStack, int slot)
        {
            // Offline the player's id is 0, which the drop's item gives as its thrower and the
            // item pool takes for none, so the pool locks nothing.
            if (PlayerController.Id == 0)
            {
                _offlineDrops.Add(itemStack.Item.Id);
            }
            ProcessActionService.DropItemAction(slot, itemStack.StackSize);
        }

        private void HUDControllerOnArmorChanged(IToolButton toolButton)
        {
            ProcessActionService.ChangeArmorAction(toolButton.Index);
        }

        /// <summary>
        /// Moves the stack between the block's window and the player's inventory.
        /// </summary>
        private void HUDControllerOnTileEntitySlotClicked(ITileEntity tileEntity, ItemStack itemStack, int index, bool toPlayerInventory, int targetSlot)
        {
            if (tileEntity.Type == TileEntityType.PrivateChest)
            {
                ProcessActionService.MovePrivateChestItemAction(index, itemStack.Item.Id, itemStack.StackSize, toPlayerInventory, targetSlot);
            }
            else
            {
                ProcessActionService.MoveInventoryItemAction(tileEntity.ChunkPosition, tileEntity.BlockPosition, index, itemStack.Item.Id,
                    itemStack.StackSize, toPlayerInventory, targetSlot);
            }
        }

        /// <summary>
        /// Closing the window of a block tells the server the block is closed.
        /// </summary>
        private void HUDControllerOnToolboxWindowClosed()
        {
            if (_openedTileEntity == null)
            {
                return;
            }
            if (_openedTileEntity.Type != TileEntityType.PrivateChest)
            {
                ProcessActionService.CloseEntityAction(_openedTileEntity.BlockPosition, _openedTileEntity.ChunkPosition);
            }
            _openedTileEntity = null;
        }

        private void HUDControllerOnPlayerRespawn()
        {
            ProcessActionService.RespawnAction();
        }
    }
}
