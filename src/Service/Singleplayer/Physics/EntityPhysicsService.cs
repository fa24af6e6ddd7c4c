/*
 * Keeps the single-player world's entities in two indexes under one lock: one by id, and one by
 * the chunk each entity is filed under, with a per-id record of that chunk. Each factory method
 * builds an entity, gives it a fresh id from MapEntityIdGenerator and passes it through AddEntity.
 * AddEntity files the entity, subscribes to its Destroy and TransformChanged events, activates it
 * and sends its full state to the client. A transform change refiles the entity and sends a short
 * update, and a destroy raises EntityDestroy before removing it. Adding, removing or refiling an
 * entity raises ChunkChanged after the lock is left, and Release removes every entity without
 * client events and drops all subscribers.
 */
using Planet.Controller.Environment;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Model.Singleplayer;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using protocol;
using System;
using System.Collections.Generic;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.Physics
{
	/// <summary>
	/// Keeps the entities of the single-player world by id and by chunk, makes the thrown,
	/// dropped and falling ones, and tells the client of every entity that comes, moves and goes.
	/// An added entity ticks on its own until it is destroyed or its chunk is let go.
	/// </summary>
	public class EntityPhysicsService : IEntityPhysicsService
	{
		/// <summary>
		/// Damage a lightning strike deals to every living entity within its radius.
		/// </summary>
		private const float LightningDamage = 5f;

		/// <summary>
		/// The player comes from the player holder and is added to queries separately, as
		/// GetEntitiesWithinAABB does when asked.
		/// </summary>
		private readonly Dictionary<long, ISingleplayerEntity> _entities = new Dictionary<long, ISingleplayerEntity>();

		/// <summary>
		/// The chunk each entity is filed under; an entity's own chunk position follows its position
		/// at once, so the chunk it moved out of is known only from here.
		/// </summary>
		private readonly Dictionary<long, Vector2i> _filedChunks = new Dictionary<long, Vector2i>();
		private readonly ISingleplayerEntityFactory _entityFactory;
		private readonly IEnvironmentController _environmentController;
		private readonly ISingleplayerPlayerHolder _playerHolder;
		private readonly IProcessEventService _processEventService;
		/// <summary>
		/// Guards _entities, _filedChunks and EntityChunkList; ChunkChanged and the other events
		/// are raised only after it is released.
		/// </summary>
		private readonly object _lock = new object();

		public EntityPhysicsService(ISingleplayerEntityFactory entityFactory, IEnvironmentController environmentController,
			ISingleplayerPlayerHolder playerHolder, IProcessEventService processEventService)
		{
			_entityFactory = entityFactory;
			_environmentController = environmentController;
			_playerHolder = playerHolder;
			_processEventService = processEventService;
			// Chunk lists are made on demand by GetChunkList; a list that empties stays until its
			// chunk is disposed or the service is released.
			EntityChunkList = new Dictionary<Vector2i, List<ISingleplayerEntity>>();
		}

		public event Action<Vector2i> ChunkChanged;
		/// <summary>
		/// Raised only when RemoveEntity is asked to send events, so not for chunk disposal or
		/// Release.
		/// </summary>
		public event Action<ISingleplayerEntity> EntityRemoved;
		/// <summary>
		/// Carries the dead pig's id, position and Y rotation, taken right after the strike.
		/// </summary>
		public event Action<long, Vector3, float> PigKilledByLightning;
		/// <summary>
		/// Raised with whether the entity was killed, while it is still filed and before it is
		/// removed.
		/// </summary>
		public event Action<ISingleplayerEntity, bool> EntityDestroy;

		/// <summary>
		/// The same dictionary the service changes under _lock.
		/// </summary>
		public Dictionary<Vector2i, List<ISingleplayerEntity>> EntityChunkList { get; private set; }

		public ILivingEntity PlayerEntity
		{
			// May be null, which GetEntitiesWithinAABB checks before using it.
			get { return _playerHolder.Player; }
		}

		public ISingleplayerDroppableItem CreateDroppableItem(ItemStack itemStack, Vector3 position, long sourceEntityId = 0)
		{
			var item = (ISingleplayerDroppableItem) _entityFactory.CreateEntity(EntityType.Item);
			// The stack and source id are set before AddEntity, so the first state SendEntity
			// reports carries them.
			item.SetItemStack(itemStack);
			item.SourceEntityId = sourceEntityId;
			item.Initialize(MapEntityIdGenerator.NextId, position, 0f, EntityType.Item.ToPType());
			AddEntity(item);
			return item;
		}

		public ISingleplayerTNT CreateTNT(Vector3 position)
		{
			var tnt = (ISingleplayerTNT) _entityFactory.CreateEntity(EntityType.TNT);
			tnt.Initialize(MapEntityIdGenerator.NextId, position, 0f, EntityType.TNT.ToPType());
			AddEntity(tnt);
			return tnt;
		}

		public ISingleplayerFallingBlock CreateFallingBlock(Vector3 position, ItemKey itemKey, int ticks)
		{
			var fallingBlock = (ISingleplayerFallingBlock) _entityFactory.CreateEntity(EntityType.FallingBlock);
			fallingBlock.Initialize(MapEntityIdGenerator.NextId, position, 0f, EntityType.FallingBlock.ToPType(), _environmentController, itemKey, ticks);
			AddEntity(fallingBlock);
			return fallingBlock;
		}

		public ISingleplayerEntity CreateThrowingEntity(EntityType type, Vector3 position, Vector3 velocity, float yaw, float pitch,
			long sourceEntityId = 0, bool isStuck = false)
		{
			// The factory must build this type as a projectile, or the cast throws
			// InvalidCastException.
			var projectile = (ISingleplayerProjectileEntity) _entityFactory.CreateEntity(type);
			projectile.SourceEntityId = sourceEntityId;
			projectile.Initialize(MapEntityIdGenerator.NextId, position, yaw, pitch, type.ToPType(), _environmentController, isStuck);
			return Shoot(projectile, velocity);
		}

		public ISingleplayerArrow CreateSingleplayerArrow(int metadata, EntityType type, Vector3 position, Vector3 velocity, float yaw,
			float pitch, long sourceEntityId = 0, bool isStuck = false)
		{
			var arrow = (ISingleplayerArrow) _entityFactory.CreateEntity(type);
			arrow.SourceEntityId = sourceEntityId;
			arrow.Initialize(metadata, MapEntityIdGenerator.NextId, position, yaw, pitch, type.ToPType(), _environmentController, isStuck);
			// Shoot returns the same instance it was given, so the cast back to an arrow holds.
			return (ISingleplayerArrow) Shoot(arrow, velocity);
		}

		public ISingleplayerSplashPotion CreateSplashPotion(int metadata, Vector3 position, Vector3 velocity, long sourceEntityId = 0)
		{
			var potion = (ISingleplayerSplashPotion) _entityFactory.CreateEntity(EntityType.SplashPotion);
			potion.SourceEntityId = sourceEntityId;
			potion.Initialize(metadata, MapEntityIdGenerator.NextId, position, 0f, 0f, EntityType.SplashPotion.ToPType(), _environmentController);
			return (ISingleplayerSplashPotion) Shoot(potion, velocity);
		}

		public void AddEntity(ISingleplayerEntity entity)
		{
			// The entity is filed before it is activated, because EntityOnTransformChanged looks
			// it up by id and ignores unknown ids. Subscribing before SetActive(true) means no
			// move or destroy it raises once running is lost.
			AddEntityToList(entity);
			entity.Destroy += EntityOnDestroy;
			entity.TransformChanged += EntityOnTransformChanged;
			entity.SetActive(true);
			SendEntity(entity);
		}

		/// <summary>
		/// Files the entity by id and under its chunk, without starting it or telling the client.
		/// </summary>
		public void AddEntityToList(ISingleplayerEntity entity)
		{
			lock (_lock)
			{
				_entities[entity.Id] = entity;
				_filedChunks[entity.Id] = entity.ChunkPosition;
				GetChunkList(entity.ChunkPosition).Add(entity);
			}

			OnChunkChanged(entity.ChunkPosition);
		}

		public void RemoveEntity(long id, bool sendEvent = true)
		{
			ISingleplayerEntity entity;
			Vector2i chunkPosition;
			lock (_lock)
			{
				// An id that is not filed returns at once, so removing the same entity twice does
				// nothing.
				if (!_entities.TryGetValue(id, out entity))
				{
					return;
				}

				// The filed chunk is used because entity.ChunkPosition may already be the chunk
				// the entity moved into.
				chunkPosition = _filedChunks[id];
				_entities.Remove(id);
				_filedChunks.Remove(id);
				List<ISingleplayerEntity> list;
				if (EntityChunkList.TryGetValue(chunkPosition, out list))
				{
					list.Remove(entity);
				}
			}

			// Handlers are detached first, so events the entity raises from here on no longer
			// reach this service.
			entity.Destroy -= EntityOnDestroy;
			entity.TransformChanged -= EntityOnTransformChanged;
			entity.SetActive(false);

			// With sendEvent false the client is not told, but the chunk is still reported as
			// changed.
			if (sendEvent)
			{
				_processEventService.ProcessMapEntityRemovedEvent(id);
				if (EntityRemoved != null)
				{
					EntityRemoved(entity);
				}
			}

			OnChunkChanged(chunkPosition);
			// Released last, after every listener has had the entity.
			entity.Release();
		}

		public void TeleportEntity(ILivingEntity entity)
		{
			// Refiles the entity, then sends its whole state as if it were new, where an ordinary
			// move sends only position and rotation.
			ChangePositionEntityProcess(entity);
			SendEntity(entity);
		}

		/// <summary>
		/// The entities of the chunk are let go without being removed on the client, which drops
		/// the chunk itself.
		/// </summary>
		public void DisposeEntityOnChunk(Vector2i position)
		{
			// GetEntitiesOnChunk returns a copy, so RemoveEntity can change the chunk's list
			// during this loop.
			foreach (var entity in GetEntitiesOnChunk(position))
			{
				RemoveEntity(entity.Id, false);
			}

			lock (_lock)
			{
				// The key itself goes, so no empty list is left for the chunk.
				EntityChunkList.Remove(position);
			}
		}

		public bool HasEntityOnChunk(Vector2i chunkPosition)
		{
			lock (_lock)
			{
				List<ISingleplayerEntity> list;
				return EntityChunkList.TryGetValue(chunkPosition, out list) && list.Count > 0;
			}
		}

		public void HitEntity(Vector2i chunkPosition, long entityId, int damage, ISingleplayerPlayer singleplayerPlayer)
		{
			// Looks the entity up by id only; an id no longer known is ignored.
			var entity = GetEntity(entityId);
			if (entity != null)
			{
				entity.DamageEntity(damage, pDamageType.HIT, singleplayerPlayer);
			}
		}

		public List<ISingleplayerEntity> GetEntitiesWithinAABB(Type classType, AABB entityAABB, bool addPlayerEntity = false)
		{
			var result = new List<ISingleplayerEntity>();
			lock (_lock)
			{
				// Every entity is scanned, not only those near the box, so the cost grows with the
				// entity count.
				foreach (var entity in _entities.Values)
				{
					if (classType.IsInstanceOfType(entity) && entityAABB.IntersectWith(entity.BoundingBox))
					{
						result.Add(entity);
					}
				}
			}

			// The player is checked outside the lock, and only when addPlayerEntity is true.
			var player = PlayerEntity;
			if (addPlayerEntity && player != null && classType.IsInstanceOfType(player) && entityAABB.IntersectWith(player.BoundingBox))
			{
				result.Add(player);
			}

			return result;
		}

		public Model.Entity.IEntity FindNearestEntityWithinAABB(Type classType, AABB aabb, ISingleplayerEntity entity)
		{
			ISingleplayerEntity nearest = null;
			// Returns null when the box holds nothing but the given entity. The entity must not be
			// null if there are candidates, since it measures the distances.
			var nearestDistance = float.MaxValue;

			foreach (var candidate in GetEntitiesWithinAABB(classType, aabb))
			{
				if (candidate == entity)
				{
					continue;
				}

				// Squared distance orders candidates the same as true distance, without a square
				// root.
				var distance = entity.GetDistanceSqrToEntity(candidate);
				if (distance < nearestDistance)
				{
					nearestDistance = distance;
					nearest = candidate;
				}
			}

			return nearest;
		}

		public List<ISingleplayerEntity> GetEntitiesWithinAABBExcludingEntity(ISingleplayerEntity entity, AABB entityAABB)
		{
			// The player is never in this result because addPlayerEntity keeps its default of
			// false.
			var result = GetEntitiesWithinAABB(typeof(ISingleplayerEntity), entityAABB);
			result.Remove(entity);
			return result;
		}

		public ISingleplayerEntity GetEntity(long id)
		{
			lock (_lock)
			{
				ISingleplayerEntity entity;
				return _entities.TryGetValue(id, out entity) ? entity : null;
			}
		}

		/// <summary>
		/// Hostile mobs go when a chunk becomes peaceful; the client is told of each.
		/// </summary>
		public void ClearAggresiveMobEntityByChunk(Vector2i position)
		{
			foreach (var entity in GetEntitiesOnChunk(position))
			{
				// Each removal sends client events, so the client also drops these mobs.
				if (entity is IAggresiveMob)
				{
					RemoveEntity(entity.Id);
				}
			}
		}

		/// <summary>
		/// Files the entity under the chunk it now stands in, and tells the server of both chunks
		/// when it crossed into another.
		/// </summary>
		public void ChangePositionEntityProcess(ISingleplayerEntity entity)
		{
			// Example: an entity filed under (0,0) now stands in (1,0), so it leaves the list of
			// (0,0), joins the list of (1,0), and ChunkChanged is raised for both.
			var newChunk = entity.ChunkPosition;
			Vector2i oldChunk;

			lock (_lock)
			{
				// The player is not filed with the chunks' entities.
				if (!_filedChunks.TryGetValue(entity.Id, out oldChunk) || oldChunk == newChunk)
				{
					return;
				}

				_filedChunks[entity.Id] = newChunk;
				List<ISingleplayerEntity> list;
				if (EntityChunkList.TryGetValue(oldChunk, out list))
				{
					list.Remove(entity);
				}

				GetChunkList(newChunk).Add(entity);
			}

			OnChunkChanged(oldChunk);
			OnChunkChanged(newChunk);
		}

		public void DisableEntitiesInChunk(Vector2i position)
		{
			foreach (var entity in GetEntitiesOnChunk(position))
			{
				// The entities stay filed, subscribed and known to the client; only
				// SetActive(false) is applied to them.
				entity.SetActive(false);
			}
		}

		/// <summary>
		/// The bolt is an entity of its own, shown to the client; every living entity within the
		/// radius is hurt and set on fire. A pig it kills is reported, to be replaced.
		/// </summary>
		public void StrikeLightning(Vector3i position, int lightningDamageRadius)
		{
			var lightning = _entityFactory.CreateEntity(EntityType.Lightning);
			lightning.Initialize(MapEntityIdGenerator.NextId, position, 0f, EntityType.Lightning.ToPType());
			AddEntity(lightning);

			// Example: position (10,64,10) with radius 3 gives a box from (7,61,7) to (13,67,13).
			var center = (Vector3) position;
			var area = new AABB(center.x - lightningDamageRadius, center.y - lightningDamageRadius, center.z - lightningDamageRadius,
				center.x + lightningDamageRadius, center.y + lightningDamageRadius, center.z + lightningDamageRadius);

			// Passing true includes the player, so the strike hurts the player too.
			foreach (var entity in GetEntitiesWithinAABB(typeof(ILivingEntity), area, true))
			{
				var livingEntity = (ILivingEntity) entity;
				// Every entity in the box takes the same damage, whatever its distance from the
				// bolt.
				livingEntity.DamageEntity(LightningDamage, pDamageType.FROM_THE_HEAVENS);
				livingEntity.IsBurning = true;

				// IsAlive is read right after the damage, so only a pig killed by this strike is
				// reported.
				if (livingEntity is IPig && !livingEntity.IsAlive && PigKilledByLightning != null)
				{
					PigKilledByLightning(livingEntity.Id, livingEntity.Position, livingEntity.GetCurrentRotationY());
				}
			}
		}

		public IList<IReleasable> Release()
		{
			List<ISingleplayerEntity> entities;
			lock (_lock)
			{
				// The ids are copied under the lock because RemoveEntity changes _entities.
				entities = new List<ISingleplayerEntity>(_entities.Values);
			}

			foreach (var entity in entities)
			{
				RemoveEntity(entity.Id, false);
			}

			lock (_lock)
			{
				EntityChunkList.Clear();
				_filedChunks.Clear();
			}

			// Clearing the events means the service keeps no references to its subscribers after
			// release.
			ChunkChanged = null;
			EntityRemoved = null;
			PigKilledByLightning = null;
			EntityDestroy = null;
			// The service hands back nothing further to release.
			return null;
		}

		private ISingleplayerEntity Shoot(ISingleplayerProjectileEntity projectile, Vector3 velocity)
		{
			// The velocity is given before AddEntity activates the projectile and sends it, so its
			// first update already includes the shot.
			projectile.Shoot(velocity);
			AddEntity(projectile);
			return projectile;
		}

		/// <summary>
		/// Callers must hold _lock, since this may add a key to EntityChunkList.
		/// </summary>
		private List<ISingleplayerEntity> GetChunkList(Vector2i chunkPosition)
		{
			List<ISingleplayerEntity> list;
			if (!EntityChunkList.TryGetValue(chunkPosition, out list))
			{
				list = new List<ISingleplayerEntity>();
				EntityChunkList[chunkPosition] = list;
			}

			return list;
		}

		private List<ISingleplayerEntity> GetEntitiesOnChunk(Vector2i position)
		{
			lock (_lock)
			{
				List<ISingleplayerEntity> list;
				// A copy is returned, so callers can remove entities while iterating it.
				return EntityChunkList.TryGetValue(position, out list)
					? new List<ISingleplayerEntity>(list)
					: new List<ISingleplayerEntity>();
			}
		}

		/// <summary>
		/// The whole state of the entity as the client first sees it.
		/// </summary>
		private void SendEntity(ISingleplayerEntity entity)
		{
			// The position is sent relative to the chunk it belongs to, together with that chunk.
			var localPosition = Chunk.ToLocalPosition(entity.ChunkPosition, entity.Position);
			// The fields every entity has are set here, and each kind below adds its own.
			var @event = EventServiceFactory.CreateMapEntityUpdatedEvent(entity.Id, entity.SingleplayerEntityType, entity.ChunkPosition,
				localPosition, entity.GetCurrentRotationY(), entity.GetCurrentRotationX(), entity is IMob);

			var droppableItem = entity as ISingleplayerDroppableItem;
			if (droppableItem != null)
			{
				@event.SpecifyItemStack(droppableItem.ItemStack);
				// Items and projectiles both report the entity they came from.
				@event.SpecifySourceEntityId(droppableItem.SourceEntityId);
			}

			var projectile = entity as ISingleplayerProjectileEntity;
			if (projectile != null)
			{
				@event.SpecifyProjectileEntity(projectile);
				@event.SpecifySourceEntityId(projectile.SourceEntityId);
			}

			if (entity is ISingleplayerLightning)
			{
				@event.SpecifyLightning();
			}

			// A falling block's view builds its block from the metadata and clears that block
			// from the map.
			var fallingBlock = entity as ISingleplayerFallingBlock;
			if (fallingBlock != null)
			{
				@event.entity.metadata = TDLBlockParser.PackTDL((byte) fallingBlock.Source.Id, (byte) fallingBlock.Source.Metadata);
			}

			var mob = entity as IMob;
			if (mob != null)
			{
				@event.SpecifySkin(mob.SkinId);
				@event.entity.maturity = mob.Maturity;
				@event.SpecifyBurning(mob.IsBurning);
				@event.SpecifyAnimation(mob.Animation);
				// Skeletons and zombie pigmen are sent with their own inventories, and every other
				// mob with an empty one.
				if (mob.EntityType == EntityType.Skeleton)
				{
					@event.SpecifySkeletonInventory();
				}
				else if (mob.EntityType == EntityType.ZombiePigman || mob.EntityType == EntityType.ZombiePigmanBaby)
				{
					@event.SpecifyZombiePigmanInventory();
				}
				else
				{
					@event.SpecifyEmptyMobInventory();
				}
			}

			_processEventService.ProcessMapEntityUpdatedEvent(@event);
		}

		private void EntityOnTransformChanged(long id, Vector3 position, float yaw, float pitch)
		{
			// A move from an entity that has already been removed is ignored.
			var entity = GetEntity(id);
			if (entity == null)
			{
				return;
			}

			// Refiling first makes entity.ChunkPosition current, so the chunk sent and the local
			// position from the given position refer to the same chunk.
			ChangePositionEntityProcess(entity);
			var localPosition = Chunk.ToLocalPosition(entity.ChunkPosition, position);
			_processEventService.ProcessMapEntityUpdatedEvent(EventServiceFactory.CreateMapEntityUpdatedEvent(id,
				entity.SingleplayerEntityType, entity.ChunkPosition, localPosition, yaw, pitch));
		}

		private void EntityOnDestroy(ISingleplayerEntity entity, bool killed)
		{
			if (EntityDestroy != null)
			{
				// Listeners run while the entity is still filed, and removal with client events
				// follows.
				EntityDestroy(entity, killed);
			}

			RemoveEntity(entity.Id);
		}

		private void OnChunkChanged(Vector2i position)
		{
			// The handler is copied first, so an unsubscribe between the null check and the call
			// cannot cause a null call.
			var handler = ChunkChanged;
			if (handler != null)
			{
				handler(position);
			}
		}
	}
}
