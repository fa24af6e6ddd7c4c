/*
 * The player as a releasable entity. It carries movement input, physics state, health, status
 * effects, and action flags such as digging, eating or pulling a bow. Damage, health changes and
 * falls are reported through events. Motion goes through MoveEntity and through the
 * MovingEntityComponent the player exposes.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.StatusEffects;
using Planet.Tools.Map;
using protocol;
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Model.Entity
{
    public interface IPlayer : IEntity, IReleasable
    {
        Vector2i ChunkPosition { get; }

        int CurrentAttackTicks { get; set; }
        event Action Damaged;
        /// <summary>
        /// This redeclares Id with only a getter. Through an IPlayer reference this hides the
        /// settable Id inherited from IEntity, so setting the Id needs an IEntity reference.
        /// </summary>
        long Id { get; }
        bool InBattle { get; set; }
        bool IsDigging { get; set; }
        bool IsInSpawnZone { get; }
        bool IsJumping { get; set; }
        int MinTimeBetweenMoveActionMilliseconds { get; set; }
        bool IsMoveDown { get; set; }
        bool IsOnLadderOrOnVines { get; }
        bool IsBowPulling { get; set; }
        float LandMovementFactor { get; }
        float MoveForward { get; set; }
        float MoveStrafing { get; set; }

        /// <summary>
        /// This redeclares Rotation as a Quaternion. It hides IEntity's Vector3 Rotation when
        /// accessed through IPlayer, so the type a caller sees depends on the reference type.
        /// </summary>
        Quaternion Rotation { get; set; }

        BlockData GetBlockStandingOn();
        float SpeedMultiplier { get; set; }
        bool HorizontalMovementMode { get; set; }
        float JumpVelocity { get; set; }
        bool IsEating { get; set; }
        Vector3 EyeOffset { get; }

        bool CanReceiveFallDamage { get; }

        bool IsFlammable { get; }
        bool IsBoundingBoxInLava { get; }
        bool IsCollidedWithCactus { get; }
        bool IsMoveBackward { get; }

        CardinalDirections GetPlayerDirection();
        /// <summary>
        /// Active status effects keyed by protocol type, so each effect type appears at most once.
        /// </summary>
        Dictionary<pStatusEffectType, StatusEffect> StatusEffects { get; }

        bool IsFoodPoisoned { get; }
        bool IsPoisoned { get; }
        void InitializeHeadTransform(ITransform head);

        // local
        int Health { get; set; }
        bool IsAlive { get; }
        Vector3 Motion { get; set; }
        bool IsGrounded { get; }
        bool IsCollidedHorizontally { get; }
        bool IsCollidedVertically { get; }
        Vector3 NextPosition { get; set; }

        bool IsInLava { get; }
        bool IsInWater { get; }

        // local extra
        bool IsSneaking { get; set; }

        IMovingEntityComponent MovingEntityComponent { get; }
        float GameModeSpeedMultiplier { get; set; }
        bool IsHeadInWater { get; }

        bool Moving { get; }

        void Damage(int damage);
        void MoveEntity(float motionX, float motionY, float motionZ);
        void ResetFallDistance();

        event Action<int> EntityFalling;
        event Action<int> HealthsChanged;
    }
}
