using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Controller.Environment;
using Planet.Controller.Map;
using Planet.Enums;
using Planet.Model.Map;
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
using Planet.Service.Singleplayer.TickBlocksService;
using Planet.Service.Singleplayer.UpdateBlockService;
using Planet.Service.Singleplayer.Weather;
using Planet.Service.Tools;
using Planet.Service.Tutorial;
using Planet.Tools.Map;
using protocol;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.Singleplayer
{
	/// <summary>
	/// The server of a single-player game, run inside the client. The client's actions come
	/// through the local action service: joining and leaving the map, chunk subscriptions, moves
	/// and chat are answered here, every other action goes to the processor bound under its
	/// message type for the game mode. Chunks that actions change are kept until they are saved:
	/// on auto-save, when they are unsubscribed and when the map is left.
	/// </summary>
	public abstract class SingleplayerServer : ISingleplayerServer
	{
		/// <summary>
		/// Height of a single-player world in blocks: 16 chunklets.
		/// </summary>
		private const int WorldHeight = 256;

		protected readonly IProcessEventService ProcessEventService;
		protected readonly IOptionsService OptionsService;
		protected readonly IMap Map;
		protected readonly IItemStackFactory ItemStackFactory;
		protected readonly IThreadController ThreadController;
		protected readonly IMapController MapController;
		protected readonly IMobGeneratorService MobGeneratorService;
		protected readonly IEntityPhysicsService EntityPhysicsService;
		protected readonly ISingleplayerPlayer SingleplayerPlayer;

		private readonly ILocalProcessActionService _localProcessActionService;
		private readonly ISingleplayerChunkEventService _singleplayerChunkEventService;
		private readonly INbtFileService _nbtFileService;
		private readonly ISingleplayerChunkProvider _singleplayerChunkProvider;
		private readonly ISingleplayerPlayerFactory _singleplayerPlayerFactory;
		private readonly ITileEntityService _tileEntityService;
		private readonly ITickBlocksService _tickBlocksService;
		private readonly ISingleplayerEntityFactory _singleplayerEntityFactory;
		private readonly IMapSeedHolder _mapSeedHolder;
		private readonly IProcessFactory<IBaseActionProcess> _processFactory;
		private readonly IMapGenerator _mapGenerator;
		private readonly IPersistEntityService _persistEntityService;
		private readonly IAutoSaver _autoSaver;
		private readonly IProcessFactory<IMobGenerator> _mobGeneratorFactory;
		private readonly IBedService _bedService;
		private readonly IBlockDecoratorSet _blockDecoratorSet;
		private readonly ISingleplayerFoodService _foodService;
		private readonly IStatusEffectService _statusEffectService;
		private readonly IExplosionService _explosionService;
		private readonly ISplashService _splashService;
		private readonly IWeatherService _weatherService;
		private readonly IUpdateBlockService _updateBlockService;
		private readonly ISingleplayerFallingBlocksService _fallingBlocksService;
		private readonly IToolsService _toolsService;

		private readonly HashSet<Vector2i> _changedChunks = new HashSet<Vector2i>();
		private readonly object _changedChunksLock = new object();
		private bool _servicesStarted;

		protected SingleplayerServer(IProcessActionService processActionService, IProcessEventService processEventService,
			IOptionsService optionsService, IMap map, ISingleplayerChunkEventService singleplayerChunkEventService,
			IItemStackFactory itemStackFactory, IThreadController threadController, IMapController mapController,
			IMobGeneratorService mobGeneratorService, INbtFileService nbtFileService,
			ISingleplayerChunkProvider singleplayerChunkProvider, ISingleplayerPlayerFactory singleplayerPlayerFactory,
			ITileEntityService tileEntityService, IEntityPhysicsService entityPhysicsService,
			ITickBlocksService tickBlocksService, IAccount account, ISingleplayerEntityFactory singleplayerEntityFactory,
			IMapSeedHolder mapSeedHolder, IProcessFactory<IBaseActionProcess> processFactory,
			IEnvironmentController environmentController, IMapGenerator mapGenerator,
			IPersistEntityService persistEntityService, IAutoSaver autoSaver,
			IProcessFactory<IMobGenerator> mobGeneratorFactory, IBedService bedService,
			IBlockDecoratorSet blockDecoratorSet, ISingleplayerFoodService foodService,
			IStatusEffectService statusEffectService, IExplosionService explosionService, ISplashService splashService,
			IWeatherService weatherService, IUpdateBlockService updateBlockService,
			ISingleplayerFallingBlocksService fallingBlocksService, IToolsService toolsService)
		{
			ProcessEventService = processEventService;
			OptionsService = optionsService;
			Map = map;
			ItemStackFactory = itemStackFactory;
			ThreadController = threadController;
			MapController = mapController;
			MobGeneratorService = mobGeneratorService;
			EntityPhysicsService = entityPhysicsService;
			_singleplayerChunkEventService = singleplayerChunkEventService;
			_nbtFileService = nbtFileService;
			_singleplayerChunkProvider = singleplayerChunkProvider;
			_singleplayerPlayerFactory = singleplayerPlayerFactory;
			_tileEntityService = tileEntityService;
			_tickBlocksService = tickBlocksService;
			_singleplayerEntityFactory = singleplayerEntityFactory;
			_mapSeedHolder = mapSeedHolder;
			_processFactory = processFactory;
			_mapGenerator = mapGenerator;
			_persistEntityService = persistEntityService;
			_autoSaver = autoSaver;
			_mobGeneratorFactory = mobGeneratorFactory;
			_bedService = bedService;
			_blockDecoratorSet = blockDecoratorSet;
			_foodService = foodService;
			_statusEffectService = statusEffectService;
			_explosionService = explosionService;
			_splashService = splashService;
			_weatherService = weatherService;
			_updateBlockService = updateBlockService;
			_fallingBlocksService = fallingBlocksService;
			_toolsService = toolsService;

			// The player of the mode is made first: the saved level is read into it, and the
			// world is generated or loaded as the saved game says.
			SingleplayerPlayer = _singleplayerPlayerFactory.CreatePlayer(Type);
			_nbtFileService.Initialize(SingleplayerPlayer, _mapSeedHolder, _weatherService);
			// The terrain is made anew from the seed the level was read with, as the biomes are.
			_mapGenerator.Initialize(GeneratorType.CavesAndWood);
			_singleplayerChunkProvider.Initialize(_nbtFileService.LastMapType);
			SingleplayerPlayer.Initialize();
			MobGeneratorService.Initialize(OptionsService.Options.ChunkletLookRadius);

			// Every action the client sends comes here instead of going to a network.
			_localProcessActionService = (ILocalProcessActionService)processActionService;
			_localProcessActionService.Sent += LocalProcessActionServiceOnSent;
			_autoSaver.AutoSaveChunks += AutoSaverOnAutoSaveChunks;
			_tickBlocksService.ChangeBlockChunks += TickBlocksServiceOnChangeBlockChunks;
			_singleplayerChunkProvider.ChunksGenerate += AddChangedChunks;
			EntityPhysicsService.ChunkChanged += AddChangedChunk;
			EntityPhysicsService.EntityDestroy += EntityPhysicsServiceOnEntityDestroy;
			// Water that freezes or snow that falls changes its chunk, which is kept for saving.
			_updateBlockService.SetCallback(AddChangedChunk);
			// Mobs are saved with their chunks and come back when the chunks load.
			_nbtFileService.EntitySaving += _persistEntityService.SaveEntities;
			_nbtFileService.EntityLoading += (entity, tag) => _persistEntityService.LoadEntity(entity, tag, IsSurvival);
		}

		/// <summary>
		/// Survival rules (hunger, damage, loot) apply when true.
		/// </summary>
		protected abstract bool IsSurvival { get; }

		protected abstract GameType Type { get; }

		public void AddChangedChunk(Vector2i position)
		{
			lock (_changedChunksLock)
			{
				_changedChunks.Add(position);
			}
		}

		public void AddChangedChunks(List<Vector2i> positions)
		{
			if (positions == null)
				return;

			lock (_changedChunksLock)
			{
				foreach (var position in positions)
					_changedChunks.Add(position);
			}
		}

		/// <summary>
		/// Takes a new look radius into account, after the view distance changed.
		/// </summary>
		public void Refresh()
		{
			MobGeneratorService.Initialize(OptionsService.Options.ChunkletLookRadius);
		}

		/// <summary>
		/// Saves those of the given chunks that changed, with the level.
		/// </summary>
		public void SaveChangedChunks(List<Vector2i> oldChunks)
		{
			var toSave = new List<Vector2i>();
			lock (_changedChunksLock)
			{
				foreach (var position in oldChunks)
				{
					if (_changedChunks.Remove(position))
						toSave.Add(position);
				}
			}

			Save(toSave);
		}

		public void SaveChangedChunks()
		{
			List<Vector2i> toSave;
			lock (_changedChunksLock)
			{
				toSave = new List<Vector2i>(_changedChunks);
				_changedChunks.Clear();
			}

			Save(toSave);
		}

		public void StartServices()
		{
			if (_servicesStarted)
				return;

			_servicesStarted = true;
			_tickBlocksService.Start(IsSurvival);
			MobGeneratorService.Start(IsSurvival);
			_weatherService.Start(EntityPhysicsService);
			_autoSaver.Start();
			SingleplayerPlayer.SetActive(true);
		}

		public void StopServices()
		{
			if (!_servicesStarted)
				return;

			_servicesStarted = false;
			SingleplayerPlayer.SetActive(false);
			_autoSaver.Stop();
			_weatherService.Stop();
			MobGeneratorService.Stop();
			_tickBlocksService.Stop();
		}

		public void TakeScreenShot()
		{
			_nbtFileService.TakeScreenShot();
		}

		/// <summary>
		/// Stops the services and hands back everything the server holds, to be released with it.
		/// </summary>
		public virtual IList<IReleasable> Release()
		{
			StopServices();
			_localProcessActionService.Sent -= LocalProcessActionServiceOnSent;
			_autoSaver.AutoSaveChunks -= AutoSaverOnAutoSaveChunks;
			_tickBlocksService.ChangeBlockChunks -= TickBlocksServiceOnChangeBlockChunks;
			_singleplayerChunkProvider.ChunksGenerate -= AddChangedChunks;
			EntityPhysicsService.ChunkChanged -= AddChangedChunk;
			EntityPhysicsService.EntityDestroy -= EntityPhysicsServiceOnEntityDestroy;

			return new List<IReleasable>
			{
				SingleplayerPlayer,
				_localProcessActionService,
				MobGeneratorService,
				EntityPhysicsService,
				_nbtFileService,
				_singleplayerChunkProvider,
				_singleplayerPlayerFactory,
				_tileEntityService,
				_tickBlocksService,
				_mapSeedHolder,
				_processFactory,
				_mapGenerator,
				_persistEntityService,
				_autoSaver,
				_mobGeneratorFactory,
				_bedService,
				_blockDecoratorSet,
				_foodService,
				_statusEffectService,
				_explosionService,
				_splashService,
				_weatherService,
				_updateBlockService,
				_fallingBlocksService
			};
		}

		/// <summary>
		/// The player as the join answer describes it.
		/// </summary>
		protected virtual pPlayer CreatePlayerInfo(pMapPosition mapPosition)
		{
			return new pPlayer
			{
				hand_slot = SingleplayerPlayer.SingleplayerInventory.CurrentInventorySlot,
				health = (int)SingleplayerPlayer.Health,
				position = mapPosition,
				inventory = SingleplayerPlayer.Inventory,
				movement_speed = SingleplayerPlayer.Speed,
				max_jump_height = SingleplayerPlayer.MaxJumpHeight
			};
		}

		/// <summary>
		/// A destroyed entity's chunk has changed.
		/// </summary>
		protected virtual void EntityPhysicsServiceOnEntityDestroy(ISingleplayerEntity singleplayerEntity, bool killed)
		{
			AddChangedChunk(singleplayerEntity.ChunkPosition);
		}

		/// <summary>
		/// There is nobody else to hear it: the message is shown back to the player.
		/// </summary>
		protected virtual void ProcessChatAction(string message)
		{
			ProcessEventService.ProcessProtoChatEvent(new pPlayer(), message);
		}

		/// <summary>
		/// Moves and turns the player where the client says it is, without sending the position back.
		/// </summary>
		protected virtual void ProcessPlayerMoveAction(ProtoAction protoAction)
		{
			var mapPosition = protoAction.Msg.player_move_action.player_position;
			var position = Chunk.ToWorldPosition(mapPosition);
			SingleplayerPlayer.SetPositionAndBounds(position);
			SingleplayerPlayer.Rotation = new Vector3(mapPosition.pitch * 1.4055399f, mapPosition.yaw * 1.4055399f, 0);
			EntityPhysicsService.ChangePositionEntityProcess(SingleplayerPlayer);
		}

		private void LocalProcessActionServiceOnSent(ProtoAction protoAction)
		{
			switch (protoAction.ProtoActionType)
			{
				case pMessage.Type.pMsgJoinMapAction:
					ProcessJoinMapAction();
					break;
				case pMessage.Type.pMsgLeaveMapAction:
					ProcessLeaveMapAction();
					break;
				case pMessage.Type.pMsgSubscribeChunksAction:
					ProcessSubscribeChunksAction(protoAction.Msg.subscribe_chunks_action.chunk_positions);
					break;
				case pMessage.Type.pMsgUnsubscribeChunksAction:
					ProcessUnsubscribeChunksAction(protoAction.Msg.unsubscribe_chunks_action.chunk_positions);
					break;
				case pMessage.Type.pMsgPlayerMoveAction:
					ProcessPlayerMoveAction(protoAction);
					break;
				case pMessage.Type.pMsgChatAction:
					ProcessChatAction(protoAction.Msg.chat_action.message);
					break;
				case pMessage.Type.pMsgPingAction:
					ProcessEventService.ProcessPingEvent();
					break;
				default:
					ProcessByProcessor(protoAction);
					break;
			}
		}

		/// <summary>
		/// Actions with a processor bound under their message type are processed and the chunks
		/// they changed are kept for saving; the others need no answer offline and are dropped.
		/// </summary>
		private void ProcessByProcessor(ProtoAction protoAction)
		{
			var processor = _processFactory.GetProcessorByType(protoAction.ProtoActionType.ToString(), IsSurvival);
			if (processor == null)
				return;

			AddChangedChunks(processor.Process(protoAction));
		}

		/// <summary>
		/// Puts the player where the level left it, tells the client the world's height and starts
		/// the world's services.
		/// </summary>
		private void ProcessJoinMapAction()
		{
			// A new world has no spawn yet: the generator picks it, and the player is put on the
			// ground there once the chunks around it are built.
			if (SingleplayerPlayer.DefaultSpawnPosition == Vector3.zero)
			{
				SingleplayerPlayer.DefaultSpawnPosition = _mapGenerator.CreateSpawnPosition();
				SingleplayerPlayer.SetPosition(SingleplayerPlayer.DefaultSpawnPosition);
				MapController.InitialBuildChunksCompleted += PutPlayerOnSpawnGround;
			}

			var position = SingleplayerPlayer.Position;
			var chunkPosition = Chunk.ToChunkPosition(position);
			var localPosition = Chunk.ToLocalPosition(position);
			var mapPosition = new pMapPosition
			{
				chunk_position = new pChunkPosition
				{
					x = chunkPosition.X,
					z = chunkPosition.Z
				},
				pitch = Mathf.RoundToInt(SingleplayerPlayer.Rotation.x * 0.71147174f),
				yaw = Mathf.RoundToInt(SingleplayerPlayer.Rotation.y * 0.71147174f),
				x = localPosition.x,
				y = localPosition.y,
				z = localPosition.z
			};

			// The join carries the saved hotbar layout and the time of day the level was saved with.
			var playerInfo = CreatePlayerInfo(mapPosition);
			playerInfo.hotbar.AddRange(SingleplayerPlayer.SingleplayerInventory.HotBar);
			ProcessEventService.ProcessJoinMapSucceeded(playerInfo, _toolsService.TimeController.Ticks);
			ProcessEventService.ProcessRoomUpdatedEvent(new pRoom
			{
				chunk_height = WorldHeight,
				is_rentable = false
			});
			StartServices();
		}

		/// <summary>
		/// Stands the player of a new world on top of its spawn column, in the middle of the block;
		/// the height map counts water, so over a pond or a river the player starts at its surface.
		/// </summary>
		private void PutPlayerOnSpawnGround()
		{
			MapController.InitialBuildChunksCompleted -= PutPlayerOnSpawnGround;
			var spawn = SingleplayerPlayer.DefaultSpawnPosition;
			var voxel = Vector3i.Unity2MapPosition(spawn);
			var local = Chunk.ToLocalPosition(voxel);
			var height = Map.GetChunk(Chunk.ToChunkPosition(voxel)).HeightMap[local.X][local.Z];
			SingleplayerPlayer.SetPosition(new Vector3(spawn.x + 0.5f, height + 0.5f, spawn.z + 0.5f));
		}

		private void ProcessLeaveMapAction()
		{
			StopServices();
			SaveChangedChunks();
			ProcessEventService.ProcessMapLeftEvent(true);
		}

		private void ProcessSubscribeChunksAction(List<pChunkPosition> chunkPositions)
		{
			var positions = new List<Vector2i>(chunkPositions.Count);
			foreach (var chunkPosition in chunkPositions)
				positions.Add(chunkPosition);

			_singleplayerChunkEventService.ProcessChunkDataEvent(positions);
		}

		/// <summary>
		/// Chunks that leave the loaded area are saved if they changed, and their entities and
		/// ticking blocks are let go.
		/// </summary>
		private void ProcessUnsubscribeChunksAction(List<pChunkPosition> chunkPositions)
		{
			var positions = new List<Vector2i>(chunkPositions.Count);
			foreach (var chunkPosition in chunkPositions)
				positions.Add(chunkPosition);

			SaveChangedChunks(positions);
			foreach (var position in positions)
			{
				EntityPhysicsService.DisposeEntityOnChunk(position);
				_tickBlocksService.ClearBlocksWithTickOnChunk(position);
			}
		}

		private void AutoSaverOnAutoSaveChunks()
		{
			SaveChangedChunks();
		}

		private void TickBlocksServiceOnChangeBlockChunks(IEnumerable<Vector3i> positions)
		{
			foreach (var position in positions)
				AddChangedChunk(Chunk.ToChunkPosition(position));
		}

		/// <summary>
		/// Writes the chunks that are on the map, then the level; those not yet on the map are kept
		/// for the next save.
		/// </summary>
		private void Save(List<Vector2i> positions)
		{
			var unsaved = new List<SavedChunkData>(positions.Count);
			foreach (var position in positions)
			{
				var chunk = Map.GetChunkInstance(position);
				if (chunk == null || chunk.IsStub || chunk.IsDisposed || chunk.Blocks == null)
				{
					AddChangedChunk(position);
					continue;
				}

				unsaved.Add(new SavedChunkData(position, chunk.Blocks, chunk.Biomes, chunk.LightCalculated));
			}

			_nbtFileService.Save(unsaved, SingleplayerPlayer, _mapSeedHolder, _weatherService);
		}
	}
}
