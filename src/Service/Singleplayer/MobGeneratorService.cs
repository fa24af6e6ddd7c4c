/*
 * Spawns creature and monster mobs periodically into the loaded chunks around the player, keeping
 * the number of each kind under a cap. Initialize derives the caps from the view radius, Start
 * hooks the time controller's Tick, and every 400 ticks (creatures) or 200 ticks (monsters,
 * skipped in peaceful mode) GenerateMobs queues one main-thread task per loaded chunk. Each task
 * runs Decorate, which picks a weighted mob group for the chunk's biome, rolls a spawn chance, and
 * places each mob only on a clear, lit spot at least 16 blocks from the player. The live counts go
 * up on each successful spawn and down when the physics service reports an IMob removed.
 */
using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Controller.Environment;
using Planet.Enums.Thread;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.Map;
using Planet.Service.Environment;
using Planet.Service.Singleplayer.ActionProcessor;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using Planet.Service.Singleplayer.Difficulty;
using Planet.Service.Singleplayer.MobGenerator;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Map;
using Uniject.Interface;
using Planet.Enums;
using UnityEngine;

namespace Planet.Service.Singleplayer
{
	public class MobGeneratorService : IMobGeneratorService, IReleasable
	{
		private readonly IMapGenerator _mapGenerator;
		private readonly IGameDifficulty _gameDifficulty;
		private readonly IThreadController _threadController;
		/// <summary>
		/// Upper bound on random column picks per mob when searching for a spawn height.
		/// </summary>
		private const int MaxIterations = 10;
		/// <summary>
		/// Kept squared so it can be compared directly with Vector3i.DistanceSquared; Initialize
		/// also divides by this value (256).
		/// </summary>
		private const int MinMobGenerationDistanceSqr = 16 * 16;  // block dist from player

		private readonly IEntityPhysicsService _entityPhysicsService;
		private readonly IEnvironmentController _environmentController;

		/// <summary>
		/// Delays are tick periods, so monsters get a spawn pass twice as often as creatures.
		/// </summary>
		private const int MonsterMobsGenerateDelay = 200;
		private const int CreatureMobsGenerateDelay = 400;

		private readonly IToolsService _toolsService;
		private readonly IMap _map;
		private readonly ISingleplayerPlayerHolder _singleplayerPlayerHolder;
		private readonly System.Random _random;
		private readonly ISunLightService _sunLightService;
		private readonly IBiomeLibrary _biomeLibrary;
		private IProcessFactory<IMobGenerator> _mobGeneratorFactory;

		/// <summary>
		/// Caps are set by Initialize and stay 0 until then, which blocks every spawn because
		/// GenerateMobs bails out when count &gt;= cap.
		/// </summary>
		private int _creatureMaxCount;
		private int _creaturesCount;
		private int _monsterMaxCount;
		private int _monstersCount;
		private bool _isSurvival;

		public MobGeneratorService(IToolsService toolsService, IMap map,
			ISingleplayerPlayerHolder singleplayerPlayerHolder, ISunLightService sunLightService,
			IBiomeLibrary biomeLibrary, IMapSeedHolder mapSeedHolder, IEntityPhysicsService entityPhysicsService,
			IEnvironmentController environmentController, IProcessFactory<IMobGenerator> mobGeneratorFactory,
			IMapGenerator mapGenerator, IGameDifficulty gameDifficulty, IThreadController threadController)
		{
			_toolsService = toolsService;
			_map = map;
			_singleplayerPlayerHolder = singleplayerPlayerHolder;
			_sunLightService = sunLightService;
			_biomeLibrary = biomeLibrary;
			_entityPhysicsService = entityPhysicsService;
			_mobGeneratorFactory = mobGeneratorFactory;
			_mapGenerator = mapGenerator;
			_gameDifficulty = gameDifficulty;
			_threadController = threadController;
			_environmentController = environmentController;

			// Seeded from the map seed, so the same seed and the same order of calls produce the
			// same spawn rolls; one instance is shared by every queued chunk task.
			_random = new System.Random(mapSeedHolder.Seed);

			// Keeps the live counts in step with entities leaving the world; Release unsubscribes.
			_entityPhysicsService.EntityRemoved += EntityPhysicsServiceOnEntityRemoved;
		}

		private void EntityPhysicsServiceOnEntityRemoved(ISingleplayerEntity entity)
		{
			if (entity is IMob)
			{
				DecrementMobsCount((entity as IMob).CreatureType);
			}
		}

		/// <summary>
		/// Only Creature and Monster are counted; any other type throws, so callers must not pass
		/// other categories.
		/// </summary>
		public void DecrementMobsCount(CreatureType type)
		{
			switch (type)
			{
				case CreatureType.Creature:
					_creaturesCount--;
					break;
				case CreatureType.Monster:
					_monstersCount--;
					break;
				default:
					throw new NotImplementedException();
			}
		}

		public void IncrementMobsCount(CreatureType type)
		{
			switch (type)
			{
				case CreatureType.Creature:
					_creaturesCount++;
					break;
				case CreatureType.Monster:
					_monstersCount++;
					break;
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Caps scale with the view area in chunks. Example radius 3: side (3+1)*2+1 = 9, 9^2 = 81,
		/// 81/256 ≈ 0.316, creatures 0.316*20*1.25 ≈ 7.9 → 8, monsters 0.316*70*1.25 ≈ 27.7 → 28.
		/// Radius 2 gives 49/256 ≈ 0.191, so 6 creatures and 20 monsters; other radii use
		/// coefficient 1.
		/// </summary>
		public void Initialize(int chunkletLookRadius)
		{
			float coefficient = 1f;
			switch (chunkletLookRadius)
			{
				case 3:
					coefficient = 1.25f;
					break;
				case 2:
					coefficient = 1.5f;
					break;
			}
			float closestChunksAmount = MathU.Pow((chunkletLookRadius + 1) * 2 + 1, 2f) /* actual chunk data */ / MinMobGenerationDistanceSqr;
			_creatureMaxCount = (closestChunksAmount * 20 * coefficient).RoundToInt();
			_monsterMaxCount = (closestChunksAmount * 70 * coefficient).RoundToInt();
		}

		/// <summary>
		/// Each call adds another Tick subscription, so Start should be paired with Stop before
		/// being called again.
		/// </summary>
		public void Start(bool isSurvival)
		{
			_isSurvival = isSurvival;
			_toolsService.TimeController.Tick += TimeControllerOnTick;
		}

		private void TimeControllerOnTick()
		{
			// Tick 400 runs both passes, tick 200 or 600 only the monster pass (outside peaceful
			// mode).
			if (_toolsService.TimeController.Ticks % CreatureMobsGenerateDelay == 0)
			{
				GenerateCreatureMobs();
			}

			if (_gameDifficulty.PeacefulMode == false && _toolsService.TimeController.Ticks % MonsterMobsGenerateDelay == 0)
			{
				GenerateMonsterMobs();
			}
		}

		public void Stop()
		{
			_toolsService.TimeController.Tick -= TimeControllerOnTick;
		}

		/// <summary>
		/// Bypasses the tick schedule, but the caps in GenerateMobs and Decorate still apply.
		/// </summary>
		public void ForceGenerateMobs()
		{
			GenerateCreatureMobs();
			if (_gameDifficulty.PeacefulMode == false)
			{
				GenerateMonsterMobs();
			}
		}

		/// <summary>
		/// Spawn mobs with group into the chunk (if the amount isn't limited)
		/// </summary>
		/// <param name="chunk">current chunk</param>
		/// <param name="rnd">seed</param>
		/// <param name="type">mob category</param>
		private void Decorate(IChunk chunk, System.Random rnd, CreatureType type = CreatureType.Creature)
		{
			if (chunk == null || chunk.IsReady == false)
			{
				return;
			}

			// The biome is read from the single column at local (15, 15), so the whole chunk uses
			// that column's spawn list.
			var spawnBiome = _biomeLibrary.BiomesList[chunk.Biomes[15][15]];
			var possibleMobs = spawnBiome.GetSpawnableList(type);
			if (possibleMobs.Empty)
			{
				return;
			}

			var entityList = possibleMobs.GetRandomItemWeighted(rnd);
			int mobCount = rnd.Next(entityList.MinGroupCount, entityList.MaxGroupCount + 1);
			// The chance to spawn falls with group size: mobCount 4 passes only when NextDouble <=
			// 1/40, i.e. 2.5% of the time; mobCount 0 divides by zero to infinity and always
			// passes.
			if (rnd.NextDouble() > 1f / (10f * mobCount))
			{
				return;
			}

			// Calc amount and get processor for current mob 
			int amount = Mathf.Clamp(mobCount + 1, 0, GetAvailableGenerationAmount(type));
			// The pack holds mobCount + 1 mobs, cut to the room left under the cap (mobCount 4
			// with 3 free slots gives 3). The processor expects CreateMobPack first, then for each
			// mob GetMob followed by exactly one InitMob or ReleaseMob.
			var mobProcessor = _mobGeneratorFactory.GetProcessor(entityList.EntityType.ToString());
			mobProcessor.SetEnvironmentController(_environmentController);
			mobProcessor.CreateMobPack(amount);
			for (int j = 0; j < amount; ++j)
			{
				var mob = mobProcessor.GetMob();
				bool spawn = false;
				int spawnFails = 0;
				int x, z;
				int? spawnHeight;
				// Re-rolls the column within the chunk until the map generator returns a height or
				// MaxIterations picks have been used.
				do
				{
					x = rnd.Next(0, 16);
					z = rnd.Next(0, 16);
					spawnHeight = _mapGenerator.GetSpawnHeight(chunk, rnd, x, z, mob.CreatureType == CreatureType.Creature, mob.Height.CeilToInt());
					spawnFails++;
				} while (!spawnHeight.HasValue && spawnFails < MaxIterations);

				// No valid height after all tries: the mob is returned to the processor unspawned.
				if (!spawnHeight.HasValue)
				{
					mobProcessor.ReleaseMob();
					continue;
				}

				spawnFails = 0;
				var point = new Vector3i(x, spawnHeight.Value, z);
				var mapPosition = Chunk.ToWorldPosition(chunk.Position, point);
				var unityPosition = Vector3i.Map2UnityPosition(mapPosition);
				// Distance is in block units on the map position, so anything within 16 blocks of
				// the player is rejected.
				if (Vector3i.DistanceSquared(mapPosition, _singleplayerPlayerHolder.Player.Position3I) < MinMobGenerationDistanceSqr)
				{
					// if a mob is near player we need to decline spawning and try again
					mobProcessor.ReleaseMob();
					spawnFails++;
					if (spawnFails >= MaxIterations)
					{
						break;
					}
					continue;
				}

				mob.SetPositionAndBounds(unityPosition);
				var bb = mob.BoundingBox;

				// The light test runs only when the bounding box at the chosen spot overlaps no
				// solid blocks.
				bool isDestinationClear = !_map.CollidedWithBlocks(bb);
				bool brightnessCheck = false;

				if (isDestinationClear)
				{
					var blockPosition = Vector3i.Unity2MapPosition(bb.Center);
					var blockData = _map.GetBlockData(blockPosition);
					// The sky light is shifted by the current day/night offset and the brighter of
					// it and block light wins, floored at 0; e.g. sky 15 with offset -11 gives 4,
					// and block light 7 makes the result 7.
					float brightness = Mathf.Max(0f, blockData.SkyLight + _sunLightService.CurrentLightLevelOffset,
						blockData.BlockLight);
					// Brightness 0 is always rejected, even when the mob's allowed range includes
					// 0.
					brightnessCheck = blockData.IsEmpty &&
										brightness >= mob.GetMinRequiredSpawnLight() && brightness <= mob.GetMaxRequiredSpawnLight() &&
										brightness != 0f;
				}

				if (isDestinationClear && brightnessCheck)
				{
					spawn = true;
				}
				else
				{
					spawnFails++;
				}

				if (spawn)
				{
					// Only mobs passed to InitMob are counted; the removal event later balances
					// this increment.
					mobProcessor.InitMob(_isSurvival);
					IncrementMobsCount(mob.CreatureType);
				}
				else
				{
					mobProcessor.ReleaseMob();
				}
			}
		}

		private void GenerateCreatureMobs()
		{
			GenerateMobs(CreatureType.Creature);
		}

		/// <summary>
		/// The cap is checked once before queuing; each queued Decorate rechecks the remaining room
		/// when it runs, so earlier chunks can use up the slots for later ones.
		/// </summary>
		private void GenerateMobs(CreatureType type)
		{
			if (GetMobCountOnMap(type) >= GetMaxMobCountOnMap(type))
			{
				return;
			}

			for (int x = _map.MinChunk.X; x <= _map.MaxChunk.X; ++x)
			{
				for (int z = _map.MinChunk.Z; z <= _map.MaxChunk.Z; ++z)
				{
					var chunkPos = new Vector2i(x, z);
					// The chunk is looked up inside the task rather than now because it may be
					// unloaded or disposed before the main thread runs it.
					_threadController.AddTask(() =>
					{
						var chunk = _map.GetChunk(chunkPos);
						if (chunk != null && chunk.IsDisposed == false)
						{
							Decorate(chunk, _random, type);
						}
					}, Priority.MainThread, TaskType.Default, false);
				}
			}
		}

		private void GenerateMonsterMobs()
		{
			GenerateMobs(CreatureType.Monster);
		}

		/// <summary>
		/// Returns 0 or less when the cap is already reached; Decorate then clamps the pack size
		/// with it.
		/// </summary>
		private int GetAvailableGenerationAmount(CreatureType type)
		{
			int current = GetMobCountOnMap(type);
			int maximum = GetMaxMobCountOnMap(type);
			return maximum - current;
		}

		private int GetMaxMobCountOnMap(CreatureType type)
		{
			switch (type)
			{
				case CreatureType.Monster:
					return _monsterMaxCount;
				case CreatureType.Creature:
					return _creatureMaxCount;
				default:
					// Any other category has a cap of 0, so it never spawns.
					return 0;
			}
		}

		private int GetMobCountOnMap(CreatureType type)
		{
			// Any type other than Monster reads the creature count.
			return type == CreatureType.Monster ? _monstersCount : _creaturesCount;
		}

		/// <summary>
		/// Hands the mob generator factory back to the caller for its own release and drops the
		/// reference, after detaching from both Tick and EntityRemoved.
		/// </summary>
		public IList<IReleasable> Release()
		{
			Stop();
			_entityPhysicsService.EntityRemoved -= EntityPhysicsServiceOnEntityRemoved;
			var result = new List<IReleasable>() { _mobGeneratorFactory };
			_mobGeneratorFactory = null;
			return result;
		}
	}
}
