/*
 * Declares a single contract for creating, tracking and removing singleplayer entities. Creation
 * methods return typed entity interfaces, and entities are grouped per chunk in EntityChunkList,
 * keyed by chunk coordinates. Callers can look entities up by id or by an axis-aligned box. They
 * can also subscribe to events for chunk changes, entity removal, entity destruction and
 * lightning-killed pigs.
 */
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Scripts;
using Planet.Tools.Map;
using System;
using System.Collections.Generic;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.Physics
{
    public interface IEntityPhysicsService : IReleasable
    {
        /// <summary>
        /// sourceEntityId is optional and defaults to 0, as it does on the other creation methods
        /// below.
        /// </summary>
        ISingleplayerDroppableItem CreateDroppableItem(ItemStack itemStack, Vector3 position, long sourceEntityId = 0);

        ISingleplayerTNT CreateTNT(Vector3 position);

        ISingleplayerFallingBlock CreateFallingBlock(Vector3 position, ItemKey itemKey, int ticks);

        /// <summary>
        /// Returns the general ISingleplayerEntity rather than a typed interface; isStuck defaults
        /// to false.
        /// </summary>
        ISingleplayerEntity CreateThrowingEntity(Enums.EntityType type, Vector3 position, Vector3 velocity, float yaw, float pitch,
            long sourceEntityId = 0, bool isStuck = false);

        /// <summary>
        /// Takes the same arguments as CreateThrowingEntity plus a leading metadata int, and
        /// returns the arrow-specific interface.
        /// </summary>
        ISingleplayerArrow CreateSingleplayerArrow(int metadata, Enums.EntityType type, Vector3 position, Vector3 velocity, float yaw, float pitch,
            long sourceEntityId = 0, bool isStuck = false);

        ISingleplayerSplashPotion CreateSplashPotion(int metadata, Vector3 position, Vector3 velocity, long sourceEntityId = 0);

        /// <summary>
        /// sendEvent defaults to true, so a caller must pass false to opt out.
        /// </summary>
        void RemoveEntity(long id, bool sendEvent = true);

        void TeleportEntity(ILivingEntity entity);

        /// <summary>
        ///     Removed chunk from EntityChunks
        /// </summary>
        /// <param name="position"></param>
        void DisposeEntityOnChunk(Vector2i position);

        void AddEntity(ISingleplayerEntity entity);

        bool HasEntityOnChunk(Vector2i chunkPosition);

        event Action<Vector2i> ChunkChanged;

        event Action<ISingleplayerEntity> EntityRemoved;

        event Action<long, Vector3, float> PigKilledByLightning;

        void HitEntity(Vector2i chunkPosition, long entityId, int damage, ISingleplayerPlayer singleplayerPlayer);

        /// <summary>
        /// classType is a runtime Type filter, and addPlayerEntity defaults to false.
        /// </summary>
        List<ISingleplayerEntity> GetEntitiesWithinAABB(Type classType, AABB entityAABB, bool addPlayerEntity = false);

        /// <summary>
        /// Returns Model.Entity.IEntity rather than ISingleplayerEntity, and takes the searching
        /// entity alongside the box.
        /// </summary>
        Model.Entity.IEntity FindNearestEntityWithinAABB(Type classType, AABB aabb, ISingleplayerEntity entity);

        List<ISingleplayerEntity> GetEntitiesWithinAABBExcludingEntity(ISingleplayerEntity entity, AABB entityAABB);

        void AddEntityToList(ISingleplayerEntity entity);

        ISingleplayerEntity GetEntity(long id);

        /// <summary>
        /// Exposed as a mutable Dictionary, so callers can change the per-chunk grouping directly.
        /// </summary>
        Dictionary<Vector2i, List<ISingleplayerEntity>> EntityChunkList { get; }

        ILivingEntity PlayerEntity { get; }

        void ClearAggresiveMobEntityByChunk(Vector2i position);

        event Action<ISingleplayerEntity, bool> EntityDestroy;

        void ChangePositionEntityProcess(ISingleplayerEntity entity);

        void DisableEntitiesInChunk(Vector2i position);

        void StrikeLightning(Vector3i position, int lightningDamageRadius);
    }
}
