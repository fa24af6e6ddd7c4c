/*
 * Keeps splash potion views in step with server events, in the same two collections the map
 * service uses: EntitiesPool by id and EntitiesInChunklets by chunklet. An update for an unknown
 * id creates a new view, while a known id only gets its info refreshed, with no move here.
 * Intersection checks from each view are re-raised as CheckIntersection, and entering water plays
 * a splash sound. Removal plays the particle, drops references at once and releases the view after
 * a delay.
 */
using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Controller.Audio;
using Planet.Controller.Entity;
using Planet.Controller.Environment;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Model.Map.Item;
using Planet.Service.Network;
using Planet.Tools;
using Planet.View.Entity;
using protocol;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;
using Planet.Tools.Map;

namespace Planet.Service.EntityPool
{
	public class SplashEntityPoolService : MoveableEntityPoolService<ISplashEntityView>, ISplashEntityPoolService
	{
		public const string SplashItemsHolderName = "Entities/SplashItems";

		private readonly IItemBuilder _itemBuilder;
		private readonly IItemStackFactory _itemStackFactory;
		private readonly IAudioController _audioController;
		private readonly IDelayedStartLauncher _delayedStartLauncher;

		public event Action<long, long, Ray, float> CheckIntersection;

		public Dictionary<Vector3i, List<ISplashEntityView>> Splashes
		{
			get { return EntitiesInChunklets; }
		}

		public Dictionary<long, ISplashEntityView> SplashPool
		{
			get { return EntitiesPool; }
		}

		public SplashEntityPoolService([Specify(Path = "Scripts")]
			TestableGameObject obj, IProcessEventService processEventService, IEnvironmentController environmentController, IEntityFactory entityFactory, IItemBuilder itemBuilder, IItemStackFactory itemStackFactory, IAudioController audioController, IDelayedStartLauncher delayedStartLauncher)
			: base(obj, processEventService, environmentController, entityFactory)
		{
			_itemBuilder = itemBuilder;
			_itemStackFactory = itemStackFactory;
			_audioController = audioController;
			_delayedStartLauncher = delayedStartLauncher;
		}

		/// <summary>
		/// Unlike MapEntityPoolService, a known id is not moved here, only updated.
		/// </summary>
		public override void MapEntityUpdated(pMapEntityUpdatedEvent @event)
		{
			if (EntitiesPool.ContainsKey(@event.entity.entity_id))
			{
				EntitiesPool[@event.entity.entity_id].UpdateEntityInfo(@event.entity.entity_id, @event.entity);
			}
			else
			{
				AddSplash(@event.entity.entity_id, @event.entity.position, @event.entity);
			}
		}

		/// <summary>
		/// The view is built from a one-item stack of SplashItemId carrying the entity's metadata.
		/// No null check is made on the created view.
		/// </summary>
		public void AddSplash(long id, pMapPosition mapPosition, pMapEntity mapEntity)
		{
			ISplashEntityView entityView = EntityFactory.CreateSplashPotion();
			entityView.Initialize(_itemStackFactory.CreateItemStack((int)BlockFactory.SplashItemId, 1, mapEntity.metadata), mapEntity, _itemBuilder);
			entityView.CheckIntersection += OnCheckIntersection;
			Vector3i chunkletPosition = Chunklet.ToChunkletPosition(entityView.MapEntity.Position3I);
			if (EntitiesInChunklets.ContainsKey(chunkletPosition))
			{
				EntitiesInChunklets[chunkletPosition].Add(entityView);
			}
			else
			{
				EntitiesInChunklets.Add(chunkletPosition, new List<ISplashEntityView> { entityView });
			}

			EntitiesPool[id] = entityView;
			EntitiesPool[id].PositionChanged += MapEntityOnPositionChanged;
			ChangeEntityLightLevel(entityView, entityView.MapEntity.Position3I);
			if (EntityRenderersEnabled)
			{
				entityView.CheckVisibility();
			}
		}

		protected override void MapEntityOnPositionChanged(IMapEntityView entityView, Vector3i lastPosition)
		{
			base.MapEntityOnPositionChanged(entityView, lastPosition);
			Vector3i newPos = entityView.MapEntity.Position3I;
			BlockMaterial newMat = entityView.MapEntity.Map.GetBlockMaterial(newPos.X, newPos.Y, newPos.Z);
			BlockMaterial prevMat = entityView.MapEntity.Map.GetBlockMaterial(lastPosition.X, lastPosition.Y, lastPosition.Z);
			// Materials are compared by reference, and the sound plays only on moving from a
			// non-water block into water. For example, air to water plays it and water to water
			// does not.
			if (ReferenceEquals(newMat, prevMat) == false && ReferenceEquals(newMat, BlockMaterial.Water))
			{
				_audioController.PlaySplashPotionInWater(entityView.MapEntity.Position);	
			}
		}

		/// <summary>
		/// Uses the delayed path whatever the distance to the player. The release is scheduled
		/// before references are removed and is skipped if the view is destroyed by then. Unknown
		/// ids are ignored.
		/// </summary>
		protected override void ProcessEventServiceOnMapEntityRemoved(long id)
		{
			if (EntitiesPool.ContainsKey(id))
			{
				ISplashEntityView entityView = EntitiesPool[id];
				entityView.PositionChanged -= MapEntityOnPositionChanged;
				IThrowableEntityView throwableEntityView = entityView;
				throwableEntityView.CheckIntersection -= OnCheckIntersection;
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
				RemoveReferencesToMapEntity(id);
			}
		}

		protected virtual void OnCheckIntersection(long throwableEntityId, long shooterId, Ray ray, float distance)
		{
			Action<long, long, Ray, float> handler = CheckIntersection;
			if (handler != null)
			{
				handler(throwableEntityId, shooterId, ray, distance);
			}
		}

		/// <summary>
		/// Same bookkeeping as the map service's version, but without CheckPositionChange, logging
		/// or a return value. On a miss, every chunklet list is searched and the first match
		/// removed.
		/// </summary>
		private void RemoveReferencesToMapEntity(long id)
		{
			ISplashEntityView entityView;
			if (EntitiesPool.TryGetValue(id, out entityView) == false)
			{
				return;
			}

			Vector3i chunkletPosition = Chunklet.ToChunkletPosition(entityView.MapEntity.Position3I);
			EntitiesPool.Remove(id);
			List<ISplashEntityView> entityViews;
			if (EntitiesInChunklets.TryGetValue(chunkletPosition, out entityViews) && entityViews.Remove(entityView))
			{
				if (entityViews.Count == 0)
				{
					EntitiesInChunklets.Remove(chunkletPosition);
				}
			}
			else
			{
				foreach (List<ISplashEntityView> views in EntitiesInChunklets.Values)
				{
					if (views.Remove(entityView))
					{
						break;
					}
				}
			}
		}
	}
}
