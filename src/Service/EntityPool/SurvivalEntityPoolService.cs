/*
 * Coordinates the survival-mode entity pools: the base pool of enemies and players sits on top of
 * four sub-pools for droppable items, map entities, TNT and splashes. Lifecycle calls such as
 * Initialize, light updates, visibility checks, clearing and release are passed on to each
 * sub-pool alongside the base work. Server events from the process event service are routed by
 * entity type or pool membership, and damage events drive animations, sounds, delayed damage
 * effects and the EntityKilled and PlayerHit events. The code shares the local player's killer id
 * and position with PlayerController, and it tracks soul effects in a dictionary backed by a
 * recycling pool. Subscribe and Unsubscribe must stay mirror images.
 */
using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Controller.Audio;
using Planet.Controller.Entity;
using Planet.Controller.Environment;
using Planet.Enums;
using Planet.Model.Audio;
using Planet.Model.Environment;
using Planet.Model.Map;
using Planet.Model.Network.Multiplayer;
using Planet.Model.Options;
using Planet.Service.Friendship;
using Planet.Service.Network;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using Planet.Tools.Pool;
using Planet.View.Entity;
using Planet.View.SFX;
using Thread = Planet.Enums.Thread;
using protocol;
using UnityEngine;
using Random = UnityEngine.Random;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.Service.EntityPool
{
	public class SurvivalEntityPoolService : EntityPoolService, ISurvivalEntityPoolService
	{
		public const string ArrowItemsHolderName = "Entities/ArrowItems";

		/// <summary>
		/// Delay used by EnemyTakeDamage and PlayerTakeDamage to postpone the enemy damage tint and
		/// the player hit reaction through the delayed launcher.
		/// </summary>
		private const int DamageVisualizationDelayInMilliseconds = 300;

		/// <summary>
		/// Raised for intersection checks forwarded from both the map entity and splash sub-pools,
		/// with the throwable id, shooter id, ray and distance.
		/// </summary>
		public event Action<long, long, Ray, float> CheckIntersection;

		public event Action DroppableItemAdded;

		/// <summary>
		/// Arguments are victim name, victim id, striker name and damage type. The striker name is
		/// empty unless the damage type is ARROW or SPLASH.
		/// </summary>
		public event Action<string, long, string, pDamageType> EntityKilled;

		/// <summary>
		/// Arguments are striker name, striker position and the fatal flag. The name is empty for
		/// mob or unknown strikers, and the position is Vector3.zero when the striker is unknown.
		/// </summary>
		public event Action<string, Vector3, bool> PlayerHit;

		public Color AlphaColorTween { get; set; }

		/// <summary>
		/// Pass-through to the map entity sub-pool. Assigning here replaces the set held by that
		/// sub-pool.
		/// </summary>
		public HashSet<long> ArrowsLockedForPickUp
		{
			get { return MapEntityPoolService.ArrowsLockedForPickUp; }
			set { MapEntityPoolService.ArrowsLockedForPickUp = value; }
		}

		/// <summary>
		/// Pass-through to the droppable sub-pool. Assigning here replaces the set held by that
		/// sub-pool.
		/// </summary>
		public HashSet<long> DropItemsLockedForPickUp
		{
			get { return DroppableItemPoolService.DropItemsLockedForPickUp; }
			set { DroppableItemPoolService.DropItemsLockedForPickUp = value; }
		}

		public Dictionary<Vector3i, List<IDroppableItemView>> DroppableItems
		{
			get { return DroppableItemPoolService.DroppableItems; }
		}

		public Dictionary<long, IDroppableItemView> DroppableItemsPool
		{
			get { return DroppableItemPoolService.DroppableItemsPool; }
		}

		public Dictionary<Vector3i, List<IMapEntityView>> MapEntities
		{
			get { return MapEntityPoolService.MapEntities; }
		}

		public Dictionary<long, IMapEntityView> MapEntityPool
		{
			get { return MapEntityPoolService.MapEntityPool; }
		}

		public Dictionary<long, ISplashEntityView> SplashEntityPool
		{
			get { return SplashEntityPoolService.SplashPool; }
		}

		private readonly IDelayedStartLauncher _delayedStartLauncher;
		/// <summary>
		/// Holds at most one active soul effect per enemy id. ShowSoul adds entries on the main
		/// thread; SoulFxViewOnSoulDestroy and RemoveEnemy remove them.
		/// </summary>
		private readonly Dictionary<long, ISoulFxView> _soulsList;

		/// <summary>
		/// Soul views are recycled: ShowSoul takes them with Get, and SoulFxViewOnSoulDestroy
		/// returns them with Put.
		/// </summary>
		private readonly GameObjectPool<ISoulFxView> _soulsPool;
		protected readonly IDroppableItemPoolService DroppableItemPoolService;
		protected readonly IMapEntityPoolService MapEntityPoolService;
		protected readonly ISplashEntityPoolService SplashEntityPoolService;
		protected readonly ITNTEntityPoolService TNTEntityPoolService;
		/// <summary>
		/// Last player chunk seen. Droppable item animations are rechecked only when this differs
		/// from the player's current chunk.
		/// </summary>
		private Vector2i _playerChunkPosition;

		public SurvivalEntityPoolService([Resource("Prefabs/Entity/Entities",
			                                  Name = "Entities", DontCreateDuplicates = true)] TestableGameObject obj,
			IEntityFactory entityFactory,
			IProcessEventService processEventService,
			IDelayedStartLauncher delayedStartLauncher,
			IEnvironmentController environmentController,
			IGameObjectPoolFactory gameObjectPoolFactory,
			IPlayerController playerController,
			IThreadController threadController,
			IAudioController audioController,
			IDroppableItemPoolService droppableItemPoolService,
			IMapEntityPoolService mapEntityPoolService,
			ITNTEntityPoolService tntEntityPoolService,
			IMap map,
			IRender render,
			ISplashEntityPoolService splashEntityPoolService,
			IFriendshipService friendshipService,
			IToolsService toolsService,
			IOptions options,
			IAudio audio) : base(obj, entityFactory, processEventService,
			environmentController, playerController, threadController,
			audioController, map, render, friendshipService,
			toolsService, options, audio)
		{
			// Sub-pools are stored so every lifecycle override can forward to them. The soul pool
			// comes from the factory, and the soul dictionary starts empty.
			_delayedStartLauncher = delayedStartLauncher;
			_soulsList = new Dictionary<long, ISoulFxView>();
			_soulsPool = gameObjectPoolFactory.CreateSoulFxPool();
			DroppableItemPoolService = droppableItemPoolService;
			MapEntityPoolService = mapEntityPoolService;
			TNTEntityPoolService = tntEntityPoolService;
			SplashEntityPoolService = splashEntityPoolService;
		}

		/// <summary>
		/// The shadow option goes first to base-owned entities, then to every map entity and
		/// droppable item view.
		/// </summary>
		public override void SetOptionsConditionForShadow(bool state)
		{
			base.SetOptionsConditionForShadow(state);

			foreach (var mapEntity in MapEntityPool.Values)
			{
				mapEntity.SetOptionsConditionForShadow(state);
			}

			foreach (var itemView in DroppableItemsPool.Values)
			{
				itemView.SetOptionsConditionForShadow(state);
			}
		}

		/// <summary>
		/// If the removed enemy killed the local player, the killer info is reset so KillerPosition
		/// stops tracking an entity that no longer exists. Any soul tween for that enemy is stopped
		/// and its entry dropped.
		/// </summary>
		protected override void RemoveEnemy(long id)
		{
			base.RemoveEnemy(id);

			if (PlayerController.KillerId == id)
			{
				PlayerController.KillerId = 0;
				PlayerController.KillerPosition = Vector3i.Zero;
			}

			if (_soulsList.ContainsKey(id))
			{
				_soulsList[id].KillTween();
				_soulsList.Remove(id);
			}
		}

		public override void CheckVisibilityEntity(Vector3i position, bool nearPlayer)
		{
			// While renderers are disabled, checks near the player are skipped entirely, including
			// the base check.
			if (!EntityRenderersEnabled && nearPlayer) return;
			base.CheckVisibilityEntity(position, nearPlayer);
			DroppableItemPoolService.CheckVisibilityEntity(position, nearPlayer);
			MapEntityPoolService.CheckVisibilityEntity(position, nearPlayer);
			TNTEntityPoolService.CheckVisibilityEntity(position, nearPlayer);
			SplashEntityPoolService.CheckVisibilityEntity(position, nearPlayer);
		}

		/// <summary>
		/// The clearing runs later on the main thread, so this returns before any sub-pool is
		/// cleared. Only the four sub-pools are cleared here; the base implementation is not
		/// called.
		/// </summary>
		public override void ClearChunkEntities(Vector2i chunkPosition)
		{
			ThreadController.AddTaskToMainThread(() =>
			{
				DroppableItemPoolService.ClearChunkEntities(chunkPosition);
				MapEntityPoolService.ClearChunkEntities(chunkPosition);
				TNTEntityPoolService.ClearChunkEntities(chunkPosition);
				SplashEntityPoolService.ClearChunkEntities(chunkPosition);
			});
		}

		/// <summary>
		/// Sub-pools are cleared before the base, the reverse of the order used by Initialize.
		/// </summary>
		public override void ClearEntityPools()
		{
			MapEntityPoolService.ClearEntityPools();
			TNTEntityPoolService.ClearEntityPools();
			SplashEntityPoolService.ClearEntityPools();
			DroppableItemPoolService.ClearEntityPools();
			base.ClearEntityPools();
		}

		public override void EnableEntityRenderers(bool enable)
		{
			base.EnableEntityRenderers(enable);
			DroppableItemPoolService.EnableEntityRenderers(enable);
			MapEntityPoolService.EnableEntityRenderers(enable);
			TNTEntityPoolService.EnableEntityRenderers(enable);
			SplashEntityPoolService.EnableEntityRenderers(enable);
		}

		public override void Initialize()
		{
			base.Initialize();
			DroppableItemPoolService.Initialize();
			MapEntityPoolService.Initialize();
			TNTEntityPoolService.Initialize();
			SplashEntityPoolService.Initialize();
		}

		public override void UpdateEntityLight()
		{
			base.UpdateEntityLight();
			DroppableItemPoolService.UpdateEntityLight();
			MapEntityPoolService.UpdateEntityLight();
			TNTEntityPoolService.UpdateEntityLight();
			SplashEntityPoolService.UpdateEntityLight();
		}

		/// <summary>
		/// This chunklet-scoped overload updates only the base, droppable and map entity pools. TNT
		/// and splash are updated only by the parameterless overload.
		/// </summary>
		public override void UpdateEntityLight(Vector3i chunkletPosition)
		{
			base.UpdateEntityLight(chunkletPosition);
			UpdateDroppableItemLight(chunkletPosition);
			UpdateMapEntityLight(chunkletPosition);
		}

		public override IList<IReleasable> Release()
		{
			// Subscribers are detached before anything is released, so no listener is called
			// during teardown.
			CheckIntersection = null;
			DroppableItemAdded = null;
			EntityKilled = null;
			PlayerHit = null;

			// The list from the base gets the four sub-pools appended, and the caller releases
			// them all.
			var poolsToRelease = base.Release();

			poolsToRelease.Add(MapEntityPoolService);
			poolsToRelease.Add(DroppableItemPoolService);
			poolsToRelease.Add(TNTEntityPoolService);
			poolsToRelease.Add(SplashEntityPoolService);

			return poolsToRelease;
		}

		public void CheckInitialAnimationDroppableItem()
		{
			// Seeds the chunk used by PlayerControllerOnTransformChanged to decide when to recheck
			// droppable animations.
			_playerChunkPosition = PlayerController.ChunkPosition;
			DroppableItemPoolService.CheckAnimationDroppableItems();
		}

		/// <summary>
		/// An id may be in both pools, and each pool that holds it gets the call. The interval is
		/// passed through unchanged.
		/// </summary>
		public void DelayedUnlockItemPickup(long id, float dropItemUnlockInterval = 3000)
		{
			if (DroppableItemsPool.ContainsKey(id))
				DroppableItemPoolService.DelayedUnlockItemPickup(id, dropItemUnlockInterval);
			if (MapEntityPool.ContainsKey(id))
				MapEntityPoolService.DelayedUnlockItemPickup(id, dropItemUnlockInterval);
		}

		/// <summary>
		/// Both pools are checked independently, so an id present in both is picked up by both.
		/// </summary>
		public void PickUpDropItem(long id, Vector3 sourcePlayerPosition)
		{
			if (DroppableItemsPool.ContainsKey(id))
				DroppableItemPoolService.PickUpItem(id, sourcePlayerPosition);
			if (MapEntityPool.ContainsKey(id))
				MapEntityPoolService.PickUpItem(id, sourcePlayerPosition);
		}

		public void RemoveDroppableItem(long id)
		{
			DroppableItemPoolService.RemoveEntity(id);
		}

		/// <summary>
		/// A local shooter has bow charging cancelled. An enemy shooter stops aiming and plays the
		/// bow sound at the options volume. A map entity shooter stops its aiming animation only if
		/// it is a skeleton mob view.
		/// </summary>
		private void MapEntityPoolServiceOnArrowAdded(long shooterId)
		{
			if (PlayerController.Id == shooterId)
			{
				StopChargingBow();
			}

			if (EntitiesPool.ContainsKey(shooterId))
			{
				var entityView = EntitiesPool[shooterId];
				entityView.Action(ActionType.StopAiming);
				entityView.PlaySound(Audio.BowShot, Options.SoundVolume);
			}
			else if (MapEntityPool.ContainsKey(shooterId))
			{
				var entityView = MapEntityPool[shooterId] as ISkeletonMobView;
				if (entityView != null)
					entityView.StopAimingAnimation();
			}
		}

		private void MapEntityPoolServiceOnCheckIntersection(long throwableEntityId, long shooterId,
			Ray ray, float distance)
		{
			OnCheckIntersection(throwableEntityId, shooterId, ray, distance);
		}

		private void MapEntityPoolServiceOnSnowballAdded(long shooterId)
		{
			// Only shooters in the enemy pool play the throw sound; mob throwers stay silent.
			if (EntitiesPool.ContainsKey(shooterId)) EntitiesPool[shooterId].PlaySound(Audio.Throw, Options.SoundVolume);
		}

		private void OnDroppableItemAdded()
		{
			if (DroppableItemAdded != null) DroppableItemAdded();
		}

		protected override void PlayerControllerOnTransformChanged(
			Vector3 at, float yaw, float pitch, long movedAtTime,
			bool changedBlock, bool? isLanding, pMovementType? movementType)
		{
			base.PlayerControllerOnTransformChanged(at, yaw, pitch, movedAtTime,
				changedBlock, isLanding, movementType);

			// Shadows of droppable items and map entities are recomputed only when the player
			// changed block.
			if (!changedBlock) return;

			foreach (var itemView in DroppableItemsPool.Values)
			{
				UpdateShadow(itemView, itemView.GetPosition());
			}

			foreach (var mapEntity in MapEntityPool.Values)
			{
				UpdateShadow(mapEntity, mapEntity.GetPosition());
			}

			// Droppable animations are rechecked only when the player enters another chunk, and
			// the stored chunk is updated first.
			if (_playerChunkPosition != PlayerController.ChunkPosition)
			{
				_playerChunkPosition = PlayerController.ChunkPosition;
				DroppableItemPoolService.CheckAnimationDroppableItems();
			}
		}


		private void ProcessEventServiceOnEntityDamaged(long targetId, long strikerId, bool isFatal, pDamageType damageType)
		{
			// The striker's attack animation and sound play whenever the striker is a mob,
			// whatever the target.
			if (MapEntityPool.ContainsKey(strikerId))
			{
				var mob = MapEntityPool[strikerId] as IMobEntityView;
				if (mob != null)
				{
					mob.AttackAnimation();
					AudioController.PlayAttack(mob.Mob.Type, mob.Mob.Position);
				}
			}

			// Targets are routed by id: the local player's id, then negative ids looked up as
			// mobs, then positive ids looked up as enemies. For example, -5 present in the map
			// entity pool goes to MobTakeDamage. A positive id such as 12 that is missing from the
			// enemy pool, or a negative id missing from the map entity pool, falls through to the
			// error log.
			if (targetId == PlayerController.Id)
			{
				PlayerTakeDamage(strikerId, isFatal, damageType);
			}
			else if (targetId < 0 && MapEntityPool.ContainsKey(targetId))
			{
				if (EntitiesPool.ContainsKey(strikerId)) EntitiesPool[strikerId].AttackAnimation();
				// The cast yields null for non-mob map entities, and MobTakeDamage returns early
				// on null.
				MobTakeDamage(MapEntityPool[targetId] as IMobEntityView, isFatal);
			}
			else if (targetId > 0 && EntitiesPool.ContainsKey(targetId))
			{
				EnemyTakeDamage(EntitiesPool[targetId], strikerId, isFatal, damageType);
			}
			else
			{
				SLogger.LogError(SLogger.LogComponents.Errors, "Entity with id: " + targetId + " not found");
			}
		}

		private void ProcessEventServiceOnMapEntityUpdated(pMapEntityUpdatedEvent @event)
		{
			// Events outside a valid chunk position are ignored.
			if (!Map.IsCorrectChunkPosition(@event.entity.position.chunk_position)) return;

			// Routing order is TNT, splash, droppable, and otherwise map entity. An id already
			// held by a sub-pool stays routed there even when the event's type or item field does
			// not match it.
			if (@event.entity.type == pMapEntityType.TNT || TNTEntityPoolService.TNTPool.ContainsKey(@event.entity.entity_id))
			{
				TNTEntityPoolService.MapEntityUpdated(@event);
			}
			else if (@event.entity.type == pMapEntityType.SPLASH ||
			         SplashEntityPoolService.SplashPool.ContainsKey(@event.entity.entity_id))
			{
				SplashEntityPoolService.MapEntityUpdated(@event);
			}
			else if (@event.entity.item_entity != null ||
			         DroppableItemPoolService.DroppableItemsPool.ContainsKey(@event.entity.entity_id))
			{
				DroppableItemPoolService.MapEntityUpdated(@event);
			}
			else
			{
				MapEntityPoolService.MapEntityUpdated(@event);
			}
		}

		private void SoulFxViewOnSoulDestroy(long enemyId, SoulFxView soul)
		{
			// The handler is detached before the view goes back to the pool, so a reused view does
			// not trigger this handler again.
			soul.SoulDestroy -= SoulFxViewOnSoulDestroy;
			_soulsPool.Put(soul);
			_soulsList.Remove(enemyId);
			// The enemy's view is disabled only if the enemy is still dead when the soul ends. An
			// enemy resurrected in the meantime stays enabled.
			if (EntitiesPool.ContainsKey(enemyId) && EntitiesPool[enemyId].Dead)
			{
				EntitiesPool[enemyId].Enabled = false;
			}
		}

		protected override void EntityViewOnPositionChanged(IMapEntityView entityView, Vector3i lastPosition)
		{
			base.EntityViewOnPositionChanged(entityView, lastPosition);

			// KillerPosition follows the killer's moves only while the local player is dead.
			if (PlayerController.IsAlive || entityView.MapEntity.Id != PlayerController.KillerId) return;
			PlayerController.KillerPosition = lastPosition;
		}

		/// <summary>
		/// A picked up drop flies to the player who took it, the local player when the id is not
		/// known here.
		/// </summary>
		private void ProcessEventServiceOnItemPickedUp(long entityId, long playerId)
		{
			PickUpDropItem(entityId, GetLivingEntityPositionById(playerId, PlayerController.Position));
			// The pickup sound plays only for the local player's own pickups.
			if (playerId == PlayerController.Id) PlayerController.PlayItemPickedUpSound();
		}

		protected void OnPlayerHit(string striker, Vector3 enemyPos, bool isFatal)
		{
			if (PlayerHit != null) PlayerHit(striker, enemyPos, isFatal);
		}

		protected override void Subscribe()
		{
			// Handlers are attached before base.Subscribe; Unsubscribe removes the same set line
			// for line.
			DroppableItemPoolService.DroppableItemAdded += OnDroppableItemAdded;
			ProcessEventService.EntityDamaged += ProcessEventServiceOnEntityDamaged;
			MapEntityPoolService.ArrowAdded += MapEntityPoolServiceOnArrowAdded;
			MapEntityPoolService.CheckIntersection += MapEntityPoolServiceOnCheckIntersection;
			MapEntityPoolService.SnowballAdded += MapEntityPoolServiceOnSnowballAdded;
			ProcessEventService.MapEntityUpdated += ProcessEventServiceOnMapEntityUpdated;
			ProcessEventService.ItemPickedUp += ProcessEventServiceOnItemPickedUp;
			// Splash intersections reuse the map entity handler, so both reach the single
			// CheckIntersection event.
			SplashEntityPoolService.CheckIntersection += MapEntityPoolServiceOnCheckIntersection;

			DroppableItemPoolService.DroppableItemPositionChanged += UpdateShadow;
			MapEntityPoolService.MobEntityPositionChanged += UpdateShadow;

			base.Subscribe();
		}

		protected override void Unsubscribe()
		{
			DroppableItemPoolService.DroppableItemAdded -= OnDroppableItemAdded;
			ProcessEventService.EntityDamaged -= ProcessEventServiceOnEntityDamaged;
			MapEntityPoolService.ArrowAdded -= MapEntityPoolServiceOnArrowAdded;
			MapEntityPoolService.CheckIntersection -= MapEntityPoolServiceOnCheckIntersection;
			MapEntityPoolService.SnowballAdded -= MapEntityPoolServiceOnSnowballAdded;
			ProcessEventService.MapEntityUpdated -= ProcessEventServiceOnMapEntityUpdated;
			ProcessEventService.ItemPickedUp -= ProcessEventServiceOnItemPickedUp;
			SplashEntityPoolService.CheckIntersection -= MapEntityPoolServiceOnCheckIntersection;

			DroppableItemPoolService.DroppableItemPositionChanged -= UpdateShadow;
			MapEntityPoolService.MobEntityPositionChanged -= UpdateShadow;

			base.Unsubscribe();
		}

		protected override void UpdateEnemy(EnemyInfo enemyInfo, IEnemyView enemyView)
		{
			base.UpdateEnemy(enemyInfo, enemyView);

			// Armor is applied with the current renderer flag. Only an Alive value of true acts
			// here (resurrection); deaths come through fatal damage in EnemyTakeDamage.
			if (enemyInfo.Armor != null)
				enemyView.WearArmor(enemyInfo.Armor, EntityRenderersEnabled);
			if (enemyInfo.Alive != null)
			{
				var isAlive = enemyInfo.Alive.Value;
				if (isAlive)
					ChangeEnemyAliveStatus(enemyInfo.Id, true);
			}
		}

		/// <summary>
		/// Alive: resurrects the view, stops any soul tween, restores lighting and rechecks
		/// visibility when renderers are on. Dead: plays death with ShowSoul as callback, clears
		/// the local player's killer info if this enemy held it, and plays the dying sound.
		/// </summary>
		private void ChangeEnemyAliveStatus(long playerId, bool isAlive)
		{
			if (EntitiesPool.ContainsKey(playerId))
			{
				var enemyView = EntitiesPool[playerId];
				if (isAlive)
				{
					enemyView.Resurrect(EntityRenderersEnabled);
					if (_soulsList.ContainsKey(enemyView.Enemy.Id))
					{
						_soulsList[enemyView.Enemy.Id].KillTween();
					}
					ChangeEntityLightLevel(enemyView, true);
					if (EntityRenderersEnabled) enemyView.CheckVisibility();
				}
				else
				{
					enemyView.Die(ShowSoul);
					if (PlayerController.KillerId == playerId)
					{
						PlayerController.KillerId = 0;
						PlayerController.KillerPosition = Vector3i.Zero;
					}
					AudioController.PlayEnemyDying(enemyView.Enemy.Position);
				}
			}
			else
				SLogger.LogError(SLogger.LogComponents.Errors, "Player with id: " + playerId + " not found.");
		}

		private void EnemyTakeDamage(IEnemyView enemyView, long strikerId, bool isFatal, pDamageType damageType)
		{
			if (enemyView == null) return;

			// A striker id of 0 means no striker. In that case the suffocation sound and bubbles
			// play only if the enemy's head is in water.
			if (strikerId != 0)
			{
				AudioController.PlaySlash(enemyView.Enemy.Position);

				if (EntitiesPool.ContainsKey(strikerId))
					EntitiesPool[strikerId].AttackAnimation();
			}
			else if (enemyView.Enemy.IsHeadInWater)
			{
				AudioController.PlaySuffocation(enemyView.Enemy.Position);
				enemyView.PlayBubblesParticle();
			}

			if (!isFatal)
			{
				// Light is sampled now but applied after the delay. The tint is skipped if the
				// enemy has died by then.
				var color = EnvironmentController.GetBlockLight(enemyView.Enemy.Position3I);
				var enemy = enemyView;
				_delayedStartLauncher.PerformAction(() =>
				{
					if (!enemy.Dead)
						enemy.VisualizeDamage(color);
				}, DamageVisualizationDelayInMilliseconds);
				return;
			}

			// The striker name is resolved only for ARROW and SPLASH: a map entity gives its
			// ToString, an enemy gives its name, otherwise the local player's name is used.
			// Example: an ARROW from an id in neither pool is credited to the local player.
			var strikerName = string.Empty;
			if (damageType == pDamageType.ARROW || damageType == pDamageType.SPLASH)
			{
				if (MapEntityPool.ContainsKey(strikerId))
				{
					var striker = MapEntityPool[strikerId];
					strikerName = striker.MapEntity.ToString();
				}
				else if (EntitiesPool.ContainsKey(strikerId))
				{
					strikerName = EntitiesPool[strikerId].Enemy.Name;
				}
				else
				{
					strikerName = PlayerController.Name;
				}

			}
			ChangeEnemyAliveStatus(enemyView.Enemy.Id, false);
			OnEntityKilled(enemyView.Enemy.Name, enemyView.Enemy.Id, strikerName, damageType);
		}

		private void HitPlayer(string striker, Vector3 enemyPos, bool isFatal)
		{
			PlayerController.TwitchCamera();
			OnPlayerHit(striker, enemyPos, isFatal);
		}

		/// <summary>
		/// Unlike enemies, mobs get the damage tint immediately. Non-fatal hits play the scared
		/// sound; fatal hits play the death animation and a random death sound.
		/// </summary>
		private void MobTakeDamage(IMobEntityView mobView, bool isFatal)
		{
			if (mobView == null) return;

			var light = EnvironmentController.GetBlockLight(mobView.MapEntity.Position3I);
			mobView.VisualizeDamage(light);

			if (!isFatal)
			{
				AudioController.MobScared(mobView.Mob.Type, mobView.MapEntity.Position);
				return;
			}

			mobView.Die();
			AudioController.PlayRandomDie(mobView.Mob.Type, mobView.Mob.Position);
		}

		private void OnCheckIntersection(
			long throwableEntityId, long shooterId, Ray ray, float distance)
		{
			if (CheckIntersection != null)
				CheckIntersection(throwableEntityId, shooterId, ray, distance);
		}

		private void OnEntityKilled(string name, long enemyId, string strikerName, pDamageType damageType)
		{
			if (EntityKilled != null) EntityKilled(name, enemyId, strikerName, damageType);
		}

		private void PlayerTakeDamage(long strikerId, bool isFatal, pDamageType damageType)
		{
			// A fatal hit records the damage type and killer id and plays the dying sound at the
			// player's position.
			if (isFatal)
			{
				PlayerController.LethalDamageType = damageType;
				PlayerController.KillerId = strikerId;
				AudioController.PlayEnemyDying(PlayerController.Position);
			}

			if (EntitiesPool.ContainsKey(strikerId))
			{
				var entityView = EntitiesPool[strikerId];
				entityView.AttackAnimation();

				// With an enemy striker, the killer position is set immediately. The hit reaction
				// is delayed and carries the striker's name and its position captured now.
				if (isFatal)
					PlayerController.KillerPosition = entityView.MapEntity.Position3I;

				var enemyPos = entityView.Enemy.Position;
				_delayedStartLauncher.PerformAction(
					() => { HitPlayer(entityView.Enemy.Name, enemyPos, isFatal); },
					DamageVisualizationDelayInMilliseconds);
			}
			else if (MapEntityPool.ContainsKey(strikerId))
			{
				// The golem knock-up is attached only on non-fatal hits. Each golem holds at most
				// one such handler.
				var golemView = MapEntityPool[strikerId] as IronGolemMobView;
				if (golemView != null && !isFatal)
				{
					golemView.Hit -= IronGolemOnHit;
					golemView.Hit += IronGolemOnHit;
				}

				// The position is captured now, so the delayed hit uses where the mob stood when
				// the damage arrived.
				var enemyPos = MapEntityPool[strikerId].MapEntity.Position;
				_delayedStartLauncher.PerformAction(
					() => { HitPlayer(string.Empty, enemyPos, isFatal); },
					DamageVisualizationDelayInMilliseconds);
			}
			else
			{
				// An unknown striker, for example id 0, triggers the hit at once with no name and
				// a zero position.
				HitPlayer(string.Empty, Vector3.zero, isFatal);
			}
		}

		private void IronGolemOnHit()
		{
			// Pushes the local player straight up with strength 5.
			PlayerController.SetEntityImpulse(new Vector3(0f, 1f, 0f), 5f);
		}

		private void ShowSoul(IEnemyView enemyView)
		{
			// The soul is visible only within squared distance 256 and only if the enemy is
			// visible. For example, an offset of (10, 0, 12) gives 100 + 144 = 244, so it is
			// shown; (12, 0, 12) gives 288, so it is not.
			var isShowSoul = PlayerController.Position3I.DistanceSquared(enemyView.Enemy.Position3I) < 256
			                 && enemyView.Enemy.IsVisible;
			// A second death callback for the same enemy id is ignored while a soul is active.
			if (_soulsList.ContainsKey(enemyView.Enemy.Id)) return;
			ThreadController.AddTaskToMainThread(() =>
			{
				var soulFxViewMain = _soulsPool.Get();
				soulFxViewMain.SoulDestroy += SoulFxViewOnSoulDestroy;
				soulFxViewMain.ShowEnemySoul(enemyView, isShowSoul);
				_soulsList.Add(enemyView.Enemy.Id, soulFxViewMain);
			});
		}

		private void StopChargingBow()
		{
			// Shooting is cancelled only while the bow animation plays.
			if (PlayerController.IsPlayingBowAnimation == false) return;

			PlayerController.CancelShooting();
		}

		private void UpdateDroppableItemLight(Vector3i chunkletPosition)
		{
			DroppableItemPoolService.UpdateEntityLight(chunkletPosition);
		}

		private void UpdateMapEntityLight(Vector3i chunkletPosition)
		{
			MapEntityPoolService.UpdateEntityLight(chunkletPosition);
		}

		/// <summary>
		/// Adapts the single-argument position-change events from the sub-pools to the two-argument
		/// shadow update.
		/// </summary>
		private void UpdateShadow(IMapEntityView shadowMapEntityView)
		{
			UpdateShadow(shadowMapEntityView, shadowMapEntityView.GetPosition());
		}

		/// <summary>
		/// Searches the map entity sub-pool, then the splash pool, and returns null if neither
		/// holds the id. TNT and droppable pools are not searched.
		/// </summary>
		public IMapEntityView GetMapEntity(long id)
		{
			if (MapEntityPoolService.EntitiesPool.ContainsKey(id))
				return MapEntityPoolService.EntitiesPool[id];
			if (SplashEntityPoolService.SplashPool.ContainsKey(id))
				return SplashEntityPoolService.SplashPool[id];
			return null;
		}
	}
}
