/*
 * Keeps the client-side set of map entity views (mobs, throwables, projectiles, fishing hooks,
 * lightning and others) in step with server update and removal events. Each view is held both in
 * EntitiesPool by id and in an EntitiesInChunklets list keyed by the chunklet of its position, and
 * every add and remove path updates both. An update for an unknown id creates the view; a known id
 * is moved, refreshed and relit, and a mob whose maturity flips is rebuilt. Removal picks a path
 * by view kind: dying mobs, nearby throwables and lightning are released after a delay, and the
 * rest at once. Projectile intersection checks, new arrows and snowballs, and mob movement are
 * re-raised as this service's events.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Planet.Controller;
using Planet.Controller.Audio;
using Planet.Controller.Entity;
using Planet.Controller.Environment;
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Block.Material;
using Planet.Model.Map.Item;
using Planet.Model.Options;
using Planet.Service.Network;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View.Entity;
using protocol;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;
using Thread = Planet.Enums.Thread;

namespace Planet.Service.EntityPool
{
	public class MapEntityPoolService : MoveableEntityPoolService<IMapEntityView>, IMapEntityPoolService
	{
		public const string MobsHolderName = "Entities/Mobs";
        public const string ThrowableItemsHolderName = "Entities/ThrowableItems";
		public const string LightningEntitiesHolderName = "Entities/LightningEntities";
		public const string FallingBlocksHolderName = "Entities/FallingBlocks";
        /// <summary>
        /// Compared with the squared distance from the player to a throwable in RemoveMapEntity.
        /// With 1024, a throwable at distance 32 or less counts as visible and gets its particle
        /// and delayed release.
        /// </summary>
        private const int SquaredVisibleThrowableItemsDistance = 1024;
		/// <summary>
		/// Delay passed to PerformAction before the sky colour saved on a lightning strike is
		/// written back.
		/// </summary>
		private const int BlinkDurationInMilliseconds = 10;
		private readonly IAudioController _audioController;
		private readonly IDelayedStartLauncher _delayedStartLauncher;
		private readonly IPlayerController _playerController;
		private readonly IThreadController _threadController;
		private readonly IOptions _options;
		/// <summary>
		/// Sky colour in effect before the latest lightning flash, which the delayed restore in
		/// AddMapEntity writes back.
		/// </summary>
		private Color32 _lastSkyColor;

		public event Action<long> ArrowAdded;
		public event Action<long, long, Ray, float> CheckIntersection;
		public event Action<long> SnowballAdded;
		public event Action<IMobEntityView> MobEntityPositionChanged;

		public Dictionary<Vector3i, List<IMapEntityView>> MapEntities
		{
			get { return EntitiesInChunklets; }
		}

        /// <summary>
        /// Ids leave this set when the item is picked up or when a DelayedUnlockItemPickup timer
        /// fires; nothing in this class adds to it.
        /// </summary>
        public HashSet<long> ArrowsLockedForPickUp { get; set; }

        public Dictionary<long, IMapEntityView> MapEntityPool
		{
			get { return EntitiesPool; }
		}

		public MapEntityPoolService([Specify(Path = "Scripts")]
			TestableGameObject obj, IProcessEventService processEventService,
			IEnvironmentController environmentController,
			IEntityFactory entityFactory,
			IAudioController audioController,
			IDelayedStartLauncher delayedStartLauncher,
			IPlayerController playerController,
			IThreadController threadController,
			IOptions options)
			: base(obj, processEventService, environmentController, entityFactory)
		{
			_audioController = audioController;
			_delayedStartLauncher = delayedStartLauncher;
			_playerController = playerController;
			_threadController = threadController;
			_options = options;
            ArrowsLockedForPickUp = new HashSet<long>();
        }

		/// <summary>
		/// Re-applies lighting to every view in one chunklet, passing false for the colour flag; a
		/// chunklet with no entry is ignored.
		/// </summary>
		public override void UpdateEntityLight(Vector3i chunkletPosition)
		{
			if (EntitiesInChunklets.ContainsKey(chunkletPosition))
			{
				List<IMapEntityView> entityViews = EntitiesInChunklets[chunkletPosition];
				for (int i = 0; i < entityViews.Count; i++)
				{
					ChangeEntityLightLevel(entityViews[i], entityViews[i].MapEntity.Position3I, false);
				}
			}
		}

		/// <summary>
		/// A known id is moved (projectiles excepted), possibly rebuilt, given a taming state,
		/// refreshed and relit; an unknown id is created through AddMapEntity.
		/// </summary>
		public override void MapEntityUpdated(pMapEntityUpdatedEvent @event)
		{
			long id = @event.entity.entity_id;
			if (EntitiesPool.ContainsKey(id))
			{
				IMapEntityView entityView = EntitiesPool[id];
				// Projectile views skip the server move here.
				if (entityView is IProjectileEntityView == false)
				{
					OnMapEntityMoved(@event.entity.entity_id, @event.entity.position, @event.is_teleport, @event.entity.position.pitch, @event.entity.position.yaw);
				}

				IBreedableMobEntityView breedableEntityView = entityView as IBreedableMobEntityView;
				// Maturity 1 means baby, matching the flag AddMapEntity passes to CreateMapEntity.
				// That flag is fixed when the view is created, so a change is handled by removing
				// the view and building a new one, and the rest of this update is skipped.
				if (breedableEntityView != null && @event.entity.maturitySpecified && breedableEntityView.IsBaby != (@event.entity.maturity == 1))
				{
					RemoveMapEntity(id);
		    		AddMapEntity(@event.entity.entity_id, @event.entity.position, @event.entity.item_entity, @event.entity);
		    		return;
				}

				IMobEntityView mobEntityView = entityView as IMobEntityView;

				if (mobEntityView != null)
				{
					ITamableMobEntity tamableMobEntity = mobEntityView.Mob as ITamableMobEntity;
					// Only a NotTamed mob is re-evaluated, so an owned state set earlier is not
					// changed by later updates.
					if (tamableMobEntity != null && @event.entity.owner_idSpecified && tamableMobEntity.TamingState == TamingState.NotTamed)
					{
						tamableMobEntity.TamingState = GetTamingState(@event.entity.owner_id);
					}
				}

				EntitiesPool[id].UpdateEntityInfo(id, @event.entity);

				Vector3i position = entityView.MapEntity.Position3I;
				// The colour flag passed here comes from whether the update carried a colour.
				ChangeEntityLightLevel(EntitiesPool[id], position, @event.entity.colorSpecified);

				if (mobEntityView != null)
				{
					// Attack and Damage both play the mob's idle sound at its position; other
					// animations make no sound here.
					switch (@event.entity.mob_animation)
					{
						case pMobAnimation.Attack:
						case pMobAnimation.Damage:
							_audioController.MobIdle(mobEntityView.Mob.Type, mobEntityView.Mob.Position);
							break;
					}
				}
			}
			else
			{
				AddMapEntity(@event.entity.entity_id, @event.entity.position, @event.entity.item_entity, @event.entity);
			}
		}

		/// <summary>
		/// Unlocks the id, detaches the view's handlers, then drops it from both collections and
		/// hands the returned view to EntityFactory.Release.
		/// </summary>
		public void PickUpItem(long id, Vector3 sourcePlayerPosition)
		{
            ArrowsLockedForPickUp.Remove(id);
			IMapEntityView entityView;
			if (EntitiesPool.TryGetValue(id, out entityView))
			{
				entityView.PositionChanged -= MapEntityOnPositionChanged;
				IProjectileEntityView projectileEntityView = entityView as IProjectileEntityView;
				if (projectileEntityView != null)
				{
					projectileEntityView.CheckIntersection -= ProjectileEntityViewOnCheckIntersection;
				}
			}
			// RemoveReferencesToMapEntity returns null when the id is not pooled.
			EntityFactory.Release(RemoveReferencesToMapEntity(id));
		}

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the unlock is queued onto
        /// the main thread where the set is used. Interval is in milliseconds. AutoReset stays
        /// true, so more ticks can queue tasks before Stop runs, and removing an id that is already
        /// gone does nothing.
        /// </summary>
        public void DelayedUnlockItemPickup(long id, float dropItemUnlockInterval)
        {
            var timer = new Timer { Interval = dropItemUnlockInterval };
            timer.Elapsed += delegate
            {
                _threadController.AddTaskToMainThread(() =>
                {
                    ArrowsLockedForPickUp.Remove(id);
                    timer.Stop();
                });
            };
            timer.Start();
        }

		private void ProjectileEntityViewOnCheckIntersection(long throwableEntityId, long shooterId, Ray ray, float distance)
		{
			OnCheckIntersection(throwableEntityId, shooterId, ray, distance);
		}

		/// <summary>
		/// Creates the view and sets its taming state before Initialize. It then announces arrows
		/// and snowballs, wires handlers, files the view by chunklet and id, lights it, and flashes
		/// the sky for lightning. A null from the factory drops the entity without any other
		/// effect.
		/// </summary>
		public void AddMapEntity(long id, pMapPosition pMapPosition, pItemEntity itemEntity, pMapEntity mapEntity)
		{
			IMapEntityView entityView = EntityFactory.CreateMapEntity(mapEntity.type, mapEntity.maturity == 1, mapEntity.projectile_entity != null);
			if (entityView == null)
			{
				return;
			}

			ITamableMobEntity tamableMobEntity = entityView.MapEntity as ITamableMobEntity;
			if (tamableMobEntity != null && mapEntity.owner_idSpecified && tamableMobEntity.TamingState == TamingState.NotTamed)
			{
				tamableMobEntity.TamingState = GetTamingState(mapEntity.owner_id);
			}
			entityView.Initialize(id, pMapPosition, mapEntity);
			entityView.SetOptionsConditionForShadow(_options.EnableShadowProjector);
			if (mapEntity.projectile_entity != null)
			{
				if (mapEntity.type == pMapEntityType.Arrow)
				{
					OnArrowAdded(mapEntity.projectile_entity.shooter_id);
				}
				else if (mapEntity.type == pMapEntityType.Snowball)
				{
					OnSnowballAdded(mapEntity.projectile_entity.shooter_id);
				}
			}

			IProjectileEntityView projectileEntityView = entityView as IProjectileEntityView;
			if (projectileEntityView != null)
			{
				projectileEntityView.CheckIntersection += ProjectileEntityViewOnCheckIntersection;
			}

			IFishingHookEntityView fishingHook = entityView as IFishingHookEntityView;
			// Only the local player's hook gets the tool view data callback.
			if (fishingHook != null && fishingHook.OwnerId == _playerController.Id)
			{
				fishingHook.FishingRodViewDataRequest = _playerController.GetToolViewData;
			}

			// The chunklet is computed from the position after Initialize, so the bucket matches
			// where the entity starts.
			Vector3i chunkletPosition = Chunklet.ToChunkletPosition(entityView.MapEntity.Position3I);
			if (EntitiesInChunklets.ContainsKey(chunkletPosition))
			{
				EntitiesInChunklets[chunkletPosition].Add(entityView);
			}
			else
			{
				EntitiesInChunklets.Add(chunkletPosition, new List<IMapEntityView> { entityView });
			}

			// Indexer assignment, so an entry already stored under this id is overwritten instead
			// of throwing.
			EntitiesPool[id] = entityView;
			EntitiesPool[id].PositionChanged += MapEntityOnPositionChanged;
			Vector3i position = (EntitiesPool[id]).MapEntity.Position3I;
			ChangeEntityLightLevel(EntitiesPool[id], position, false);
			if (EntityRenderersEnabled)
			{
				entityView.CheckVisibility();
			}

			ILightningEntityView lightningEntityView = entityView as ILightningEntityView;
			if (lightningEntityView != null)
			{
				_audioController.PlayLightning(Chunk.ToWorldPosition(pMapPosition));
				// Skipped when the sky is already white, so white is never saved as the colour to
				// restore. The delayed restore writes back only if the sky is still white at that
				// point, leaving any other colour set in the meantime alone.
				if (EnvironmentController.SkyBackgroundColor != Color.white)
				{
					_lastSkyColor = EnvironmentController.SkyBackgroundColor;
					EnvironmentController.SkyBackgroundColor = Color.white;
					_delayedStartLauncher.PerformAction(delegate
					{
						if (EnvironmentController.SkyBackgroundColor == Color.white)
						{
							EnvironmentController.SkyBackgroundColor = _lastSkyColor;
						}
					}, BlinkDurationInMilliseconds);
				}
			}
		}

		/// <summary>
		/// Example: an ownerId equal to the local player's id gives OwnedByPlayer, 0 gives
		/// NotTamed, and any other id gives OwnedByOtherPlayer.
		/// </summary>
		private TamingState GetTamingState(long ownerId)
		{
			if (ownerId == _playerController.Id)
			{
				return TamingState.OwnedByPlayer;
			}

			return ownerId != 0 ? TamingState.OwnedByOtherPlayer : TamingState.NotTamed;
		}

		protected virtual void OnArrowAdded(long shooterId)
		{
			Action<long> handler = ArrowAdded;
			if (handler != null)
			{
				handler(shooterId);
			}
		}

		protected virtual void OnSnowballAdded(long shooterId)
		{
			Action<long> handler = SnowballAdded;
			if (handler != null)
			{
				handler(shooterId);
			}
		}

		protected virtual void OnMobEntityPositionChanged(IMobEntityView obj)
		{
			Action<IMobEntityView> handler = MobEntityPositionChanged;
			if (handler != null)
			{
				handler(obj);
			}
		}

		protected override void ProcessEventServiceOnMapEntityRemoved(long id)
		{
			RemoveMapEntity(id);
		}

		/// <summary>
		/// Base handling runs first, then mob views are re-raised through MobEntityPositionChanged.
		/// </summary>
		protected override void MapEntityOnPositionChanged(IMapEntityView entityView, Vector3i lastPosition)
		{
			base.MapEntityOnPositionChanged(entityView, lastPosition);
			IMobEntityView mobEntityView = entityView as IMobEntityView;
			if (mobEntityView != null)
			{
				OnMobEntityPositionChanged(mobEntityView);
			}
		}

		private void OnCheckIntersection(long throwableEntityId, long shooterId, Ray ray, float distance)
		{
			if (CheckIntersection != null)
			{
				CheckIntersection(throwableEntityId, shooterId, ray, distance);
			}
		}

		/// <summary>
		/// Branch order matters: a dead mob returns before the throwable, hook, projectile and
		/// lightning checks, and a visible throwable returns before the last three. Unknown ids are
		/// ignored.
		/// </summary>
		private void RemoveMapEntity(long id)
		{
			if (EntitiesPool.ContainsKey(id) == false)
			{
				return;
			}

			IMapEntityView entityView = EntitiesPool[id];
			entityView.PositionChanged -= MapEntityOnPositionChanged;


            IMobEntityView mobEntityView = entityView as IMobEntityView;
			// The dead mob stays in both collections while its death animation plays. It is
			// removed and released only afterwards, and not at all if the view was destroyed
			// meanwhile.
			if (mobEntityView != null && mobEntityView.Mob.Dead)
			{
				int mobDeathAnimationDuration = mobEntityView.GetDurationDieAnimation();
                _delayedStartLauncher.PerformAction(delegate
				{
					if (((IMapEntityView)(mobEntityView)).IsDestroyed)
					{
						return;
					}

                    RemoveReferencesToMapEntity(id);
                    EntityFactory.Release(mobEntityView);
				}, mobDeathAnimationDuration);
                return;
			}

            IThrowableEntityView throwableEntityView = entityView as IThrowableEntityView;
            if (throwableEntityView != null)
            {
                // A throwable beyond the visible distance skips the particle and falls through to
                // immediate removal below.
                bool isVisibleItem = _playerController.Position3I.DistanceSquared(throwableEntityView.MapEntity.Position3I) <= SquaredVisibleThrowableItemsDistance;
				if (isVisibleItem)
				{
					// References go at once so lookups no longer find it, while the view itself
					// lives on until the particle delay ends.
					RemoveReferencesToMapEntity(id);
					throwableEntityView.PlayParticle();
					int removeTimer = throwableEntityView.GetDelayTimeToRemove();
					_delayedStartLauncher.PerformAction(delegate
					{
						if (((IMapEntityView)(throwableEntityView)).IsDestroyed)
						{
							return;
						}
	
						EntityFactory.Release(throwableEntityView);
					}, removeTimer);
					return;
				}
            }
            
			IFishingHookEntityView fishingHook = entityView as IFishingHookEntityView;
			if (fishingHook != null && fishingHook.OwnerId == _playerController.Id)
			{
				// Losing the local player's hook calls CastHook(false) on the player.
				_playerController.CastHook(false);
			}
            
            IProjectileEntityView projectileEntityView = entityView as IProjectileEntityView;
            if (projectileEntityView != null)
            {
                projectileEntityView.CheckIntersection -= ProjectileEntityViewOnCheckIntersection;
            }

			ILightningEntityView lightningEntityView = entityView as ILightningEntityView;
			if (lightningEntityView != null)
			{
				// Lightning is dropped from the collections at once but released only after its
				// delay.
				int removeTimer = lightningEntityView.GetDelayTimeToRemove();
                RemoveReferencesToMapEntity(id);
                _delayedStartLauncher.PerformAction(delegate
				{
					if (((IMapEntityView)(lightningEntityView)).IsDestroyed)
					{
						return;
					}
					EntityFactory.Release(lightningEntityView);
				}, removeTimer);
				return;
			}

            RemoveReferencesToMapEntity(id);
            EntityFactory.Release(entityView);
		}

		/// <summary>
		/// Removes the id from EntitiesPool and the view from its chunklet list, deleting the list
		/// when it empties, and returns the view, or null for an unknown id. If the view is not in
		/// the list its position maps to, every list is searched instead.
		/// </summary>
		private IMapEntityView RemoveReferencesToMapEntity(long id)
		{
			IMapEntityView entityView;
			if (EntitiesPool.TryGetValue(id, out entityView))
			{
				// Runs before the chunklet is computed, so the lookup uses the position after this
				// check.
				entityView.CheckPositionChange();
				Vector3i chunkletPosition = Chunklet.ToChunkletPosition(entityView.MapEntity.Position3I);
				EntitiesPool.Remove(id);
				if (EntitiesInChunklets.ContainsKey(chunkletPosition))
				{
					List<IMapEntityView> entityViews = EntitiesInChunklets[chunkletPosition];
					if (entityViews.Remove(entityView))
					{
						if (entityViews.Count == 0)
						{
							EntitiesInChunklets.Remove(chunkletPosition);
						}
					}
					else
					{
						RemoveEntityViewFromAllChunklets(entityView);
					}
				}
				else
				{
					SLogger.LogError("Could not find map entity with id: " + id + " in chunklet " + chunkletPosition + ". This should not happen. Possible inconsistency between server and client model.");
					RemoveEntityViewFromAllChunklets(entityView);
				}
			}

			return entityView;
		}

		/// <summary>
		/// Stops at the first list that held the view, so it assumes a view is filed in one list
		/// only; a list left empty here stays in the dictionary.
		/// </summary>
		private void RemoveEntityViewFromAllChunklets(IMapEntityView entityView)
		{
			foreach (List<IMapEntityView> entityViews in EntitiesInChunklets.Values)
			{
				if (entityViews.Remove(entityView))
				{
					break;
				}
			}
		}
	}
}
