/*
 * Adds survival rules to the single-player server: health, hunger, armour, loot drops and death.
 * The constructor hooks the player's damage and respawn events, and Release unhooks them. Damage
 * sends health and armour updates and drops every item on death. Respawn waits until the map
 * reports the spawn chunks loaded, then queues a clear of aggressive mobs per chunk and a forced
 * mob generation. Chat keywords and move actions also feed the hunger and health model.
 */
using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Controller.Environment;
using Planet.Controller.Map;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.Options;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.Food;
using Planet.Model.Singleplayer.Map;
using Planet.Model.Singleplayer.StatusEffects;
using Planet.Service.Network;
using Planet.Service.Options;
using Planet.Service.Singleplayer.ActionProcessor;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using Planet.Service.Singleplayer.MobGenerator;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Singleplayer.UpdateBlockService;
using Planet.Service.Singleplayer.Weather;
using Planet.Tools.Map;
using protocol;
using Planet.Service.Singleplayer.TickBlocksService;
using UnityEngine;
using Uniject.Interface;
using Random = UnityEngine.Random;
using Planet.Service.Tools;

#pragma warning disable 0162

namespace Planet.Service.Singleplayer
{
	public class SurvivalSingleplayerServer : SingleplayerServer, ISurvivalSingleplayerServer
	{
		private readonly IFishingService _fishingService;
		private readonly ISurvivalSingleplayerPlayer _singleplayerPlayer;

		public SurvivalSingleplayerServer(IProcessActionService processActionService, IProcessEventService processEventService,
			IOptionsService optionsService, IMap map, ISingleplayerChunkEventService singleplayerChunkEventService,
			IItemStackFactory itemStackFactory,
			IThreadController threadController, IMapController mapController, IMobGeneratorService mobGeneratorService,
			INbtFileService nbtFileService, ISingleplayerChunkProvider singleplayerChunkProvider,
			ISingleplayerPlayerFactory singleplayerPlayerFactory, ITileEntityService tileEntityService,
			IEntityPhysicsService entityPhysicsService,
			ITickBlocksService tickBlocksService, IAccount account, ISingleplayerEntityFactory singleplayerEntityFactory, IMapSeedHolder mapSeedHolder,
			IProcessFactory<IBaseActionProcess> processFactory, IEnvironmentController environmentController, IMapGenerator mapGenerator,
			IPersistEntityService persistEntityService, IAutoSaver autoSaver, IProcessFactory<IMobGenerator> mobGeneratorFactory, IBedService bedService,
		    IBlockDecoratorSet blockDecoratorSet, ISingleplayerFoodService foodService, IStatusEffectService statusEffectService, IExplosionService explosionService,
            ISplashService splashService, IWeatherService weatherService, IUpdateBlockService updateBlockService, ISingleplayerFallingBlocksService fallingBlocksService, 
			IFishingService fishingService, IToolsService toolsService)
			: base(processActionService, processEventService, optionsService, map, singleplayerChunkEventService, itemStackFactory, threadController, mapController,
				mobGeneratorService, nbtFileService, singleplayerChunkProvider, singleplayerPlayerFactory, tileEntityService, entityPhysicsService,
				tickBlocksService, account, singleplayerEntityFactory, mapSeedHolder, processFactory, environmentController, mapGenerator,
				persistEntityService, autoSaver, mobGeneratorFactory, bedService, blockDecoratorSet, foodService, statusEffectService, explosionService, splashService, weatherService, 
				updateBlockService, fallingBlocksService, toolsService)
		{
			// The base player must be a survival player, or the cast throws here.
			_singleplayerPlayer = (ISurvivalSingleplayerPlayer)SingleplayerPlayer;
			_singleplayerPlayer.Respawned += SingleplayerPlayerOnRespawned;
			_singleplayerPlayer.DamagePlayer += SingleplayerPlayerOnDamagePlayer;
			_fishingService = fishingService;
		}

		protected override bool IsSurvival
		{
			get { return true; }
		}

		protected override GameType Type
		{
			get { return GameType.SingleplayerSurvival; }
		}

		public override IList<IReleasable> Release()
		{
			_singleplayerPlayer.Respawned -= SingleplayerPlayerOnRespawned;
			_singleplayerPlayer.DamagePlayer -= SingleplayerPlayerOnDamagePlayer;
			// A respawn can leave this handler attached if its chunks never finished loading.
			MapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoaded;

			var resultList = base.Release();
			// The fishing service is released along with the base service's items.
			resultList.Add(_fishingService);
			return resultList;
		}

		private void MapControllerOnAllRequestedChunksLoaded(TeleportChunkLoadState teleportChunkLoadState)
		{
			// Any other load state leaves the handler attached for a later call.
			if (teleportChunkLoadState == TeleportChunkLoadState.AllChunkLoaded)
			{
				// Both bounds are inclusive, so every chunk from MinChunk to MaxChunk is visited.
				for (int x = Map.MinChunk.X; x <= Map.MaxChunk.X; x++)
				for (int z = Map.MinChunk.Z; z <= Map.MaxChunk.Z; z++)
				{
					var chunkPosition = new Vector2i(x, z);
					ThreadController.AddTaskToMainThread(
						() =>
						{
							// Presence is checked when the task runs, not when it is queued.
							if (Map.IsChunkPresent(chunkPosition))
							{
								EntityPhysicsService.ClearAggresiveMobEntityByChunk(chunkPosition);
							}
						}, false, Planet.Enums.Thread.TaskType.Default);
				}

				// Unhooking makes the handler run only once per respawn.
				MapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoaded;
				ThreadController.AddTaskToMainThread(() => { this.MobGeneratorService.ForceGenerateMobs(); }, false, Planet.Enums.Thread.TaskType.Critical);
			}
		}

		#region Handlers

		private void SingleplayerPlayerOnDamagePlayer(long? id, pDamageType pDamageType)
		{
			// Health has already been reduced when the event fires, so IsAlive shows whether this
			// hit killed the player.
			bool isDead = !SingleplayerPlayer.IsAlive;
			bool isBurning = SingleplayerPlayer.IsBurning;
			// A dead player is reported as not burning.
			if (isBurning && isDead)
			{
				isBurning = false;
			}

			ProcessEventService.ProcessMyPlayerUpdatedEvent(new pPlayer { health = (int)SingleplayerPlayer.Health, is_burning = isBurning });
			// With no attacker id, the player is named as its own damage source.
			ProcessEventService.ProcessEntityDamagedEvent(SingleplayerPlayer.Id, id.HasValue ? id.Value : SingleplayerPlayer.Id, isDead, pDamageType);

			ItemStack[] inventory = SingleplayerPlayer.SingleplayerInventory.ArmorInventory;
			for (var i = 0; i < inventory.Length; i++)
			{
				if (inventory[i] == null)
				{
					continue;
				}

				List<pItemStack> slots = new List<pItemStack> { EventServiceFactory.CreatePItemStack(inventory[i]) };
				// Armour slots come after the main inventory. If MaxInventorySize is 36, armour
				// slot 0 is sent as position 36.
				List<int> positions = new List<int> { i + SingleplayerPlayer.SingleplayerInventory.InventoryController.Inventory.MaxInventorySize };
				// One event is sent per occupied armour slot. Empty slots are not sent.
				ProcessEventService.ProcessInventoryUpdatedEvent(positions, slots, true);
			}

			if (isDead)
			{
				DropAllItems();
			}
		}

		private void SingleplayerPlayerOnRespawned()
		{
			// Subscribed before the check so an event raised by the check is not missed.
			MapController.AllRequestedChunksLoaded += MapControllerOnAllRequestedChunksLoaded;
			var chunkExists = !Map.GetChunk(Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(SingleplayerPlayer.CurrentSpawnPosition))).IsStub;
			if (chunkExists)
			{
				// If the spawn chunk is a stub, no check runs here and the handler waits for the
				// map controller to raise the event.
				MapController.CheckWhetherAllRequestedChunksLoaded();
			}
		}

		#endregion

		protected override pPlayer CreatePlayerInfo(pMapPosition mapPosition)
		{
			// Float stats are cut to int, so 19.7 health is sent as 19.
			return new pPlayer
			{
				hand_slot = _singleplayerPlayer.SingleplayerInventory.CurrentInventorySlot,
				health = (int)_singleplayerPlayer.Health,
				food_points = (int)_singleplayerPlayer.Hunger.HungerLevel,
				armor_points = _singleplayerPlayer.SingleplayerInventory.TotalArmorValue,
				in_battle_till_tick = 0,
				position = mapPosition,
				inventory = _singleplayerPlayer.Inventory,
				movement_speed = _singleplayerPlayer.Speed,
				max_jump_height = _singleplayerPlayer.MaxJumpHeight,
				dig_speed = 2.2f,
				absorption = (int)_singleplayerPlayer.Absorption
			};
		}

		protected override void EntityPhysicsServiceOnEntityDestroy(ISingleplayerEntity singleplayerEntity, bool killed)
		{
			var mob = singleplayerEntity as IMob;
			if (mob != null)
			{
				List<pItemStack> droppedItems = mob.GetLoot();
				for (int i = 0; i < droppedItems.Count; i++)
				{
					// Loot drops at the bottom centre of the mob's box.
					Vector3 pos = new Vector3(mob.BoundingBox.Center.x, mob.BoundingBox.MinY, mob.BoundingBox.Center.z);
					// Owner id 0 is used for mob loot. Player drops use the player's id.
					ISingleplayerDroppableItem item = EntityPhysicsService.CreateDroppableItem(ItemStackFactory.CreateItemStack(droppedItems[i].item.type, (byte)droppedItems[i].size, droppedItems[i].item.metadata, droppedItems[i].item.rgb), pos, 0);
					// The int Range gives a whole-degree heading from 0 to 359, and the float
					// Range gives a speed from 0.2 to 0.5.
					item.AddVelocity(Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0)*(Vector3.forward*Random.Range(0.2f, 0.5f)));
				}
			}

			base.EntityPhysicsServiceOnEntityDestroy(singleplayerEntity, killed);
		}

		protected override void ProcessChatAction(string message)
		{
			base.ProcessChatAction(message);
			// Skips a nine-character command prefix; shorter messages carry no command.
			string messageInnerPart = message.Length > 9 ? message.Substring(9) : string.Empty;
			// Matching is by substring, and the checks are independent, so one message can trigger
			// several actions.
			if (messageInnerPart.Contains("hunger"))
			{
				_singleplayerPlayer.Hunger.Hunger(10);
				// Only the changed field is filled in the update.
				ProcessEventService.ProcessMyPlayerUpdatedEvent(new pPlayer { food_points = (int)_singleplayerPlayer.Hunger.HungerLevel });
			}

			if (messageInnerPart.Contains("heal"))
			{
				_singleplayerPlayer.Health = SingleplayerPlayer.MaxHealth;
				ProcessEventService.ProcessMyPlayerUpdatedEvent(new pPlayer { health = (int)SingleplayerPlayer.Health });
			}

			if (messageInnerPart.Contains("eat"))
			{
				_singleplayerPlayer.Eat(424, 0, null);
				ProcessEventService.ProcessMyPlayerUpdatedEvent(new pPlayer { food_points = (int)_singleplayerPlayer.Hunger.HungerLevel });
			}
		}

		protected override void ProcessPlayerMoveAction(ProtoAction protoAction)
		{
			base.ProcessPlayerMoveAction(protoAction);
			// Hunger reacts to the move type after the base class has handled the move.
			_singleplayerPlayer.Hunger.Move(protoAction.Msg.player_move_action.type);
		}

		private void DropAllItems()
		{
			ItemStack[] inventory = SingleplayerPlayer.SingleplayerInventory.MainInventory;
			DropItemStacks(inventory);
			inventory = SingleplayerPlayer.SingleplayerInventory.ArmorInventory;
			DropItemStacks(inventory);
		}

		private void DropItemStacks(ItemStack[] itemStacks)
		{
			foreach (ItemStack itemStack in itemStacks)
			{
				if (itemStack == null)
				{
					continue;
				}
				// Drops are placed at the player's position and carry the player's id.
				ISingleplayerDroppableItem droppableItem = EntityPhysicsService.CreateDroppableItem(itemStack, SingleplayerPlayer.Position, SingleplayerPlayer.Id);
				droppableItem.AddVelocity(Quaternion.Euler(0, Random.Range(0, 360), 0)*(Vector3.forward*Random.Range(0.2f, 0.5f)));
			}
		}
	}
}
