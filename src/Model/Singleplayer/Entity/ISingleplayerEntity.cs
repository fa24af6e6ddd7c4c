/*
 * Base contract for every singleplayer entity, combining IEntity identity with IReleasable. It
 * covers chunk and world position, and movement input, motion and collision, ground, liquid and
 * ladder flags. It also covers damage, spawn-light limits, activation and NBT load and write.
 * Destroy and TransformChanged notify listeners, and TransformChanged passes the id, a position
 * and two floats.
 */
using LibNbt.Tags;
using Planet.Model.Entity;
using Planet.Tools.Map;
using protocol;
using System;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity
{
    public interface ISingleplayerEntity : IEntity, IReleasable
    {
        event Action<ISingleplayerEntity, bool> Destroy;
        event Action<long, Vector3, float, float> TransformChanged;

        Vector2i ChunkPosition { get; set; }
        Enums.EntityType EntityType { get; }
        float FallDistance { get; set; }
        bool IsActive { get; }
        bool IsCollidedHorizontally { get; }
        bool IsCollidedVertically { get; }
        bool IsGrounded { get; }
        bool IsInLava { get; }
        bool IsInWater { get; }
        bool IsMoveBackward { get; }
        bool IsJumping { get; set; }
        bool IsMoveDown { get; set; }
        bool IsOnLadder { get; }
        bool IsVisible { get; set; }
        Vector3 Motion { get; set; }
        float MoveForward { get; set; }
        float MoveStrafing { get; set; }
        bool NoClip { get; set; }
        int SafeDistance { get; }
        int SearchRange { get; }
        /// <summary>
        /// Protocol-level type, settable apart from the EntityType enum value.
        /// </summary>
        pMapEntityType SingleplayerEntityType { get; set; }

        void AddVelocity(Vector3 velocity);
        /// <summary>
        /// source defaults to null, so damage can be applied with no attacking entity.
        /// </summary>
        void DamageEntity(float damage, pDamageType type, ISingleplayerEntity source = null);
        /// <summary>
        /// Returns a squared distance; compare it against squared radii.
        /// </summary>
        float GetDistanceSqr(float x, float y, float z);
        float GetDistanceSqrToEntity(ISingleplayerEntity entity);
        int GetMaxRequiredSpawnLight();
        int GetMinRequiredSpawnLight();
        void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType);
        void LoadEntity(NbtCompound nbtCompound);
        void Move(Vector2 position);
        bool NeedToBeSave();
        void SetActive(bool isActive);
        void SetPosition(Vector3 worldPosition);
        void Stop();
        void WriteEntity(NbtCompound nbtCompound);
        bool CheckMoveEventPeriod();
    }
}
