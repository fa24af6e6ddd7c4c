/*
 * Mob contract layered on ILivingEntity. It adds an AI flag, move and jump helpers, senses and
 * path navigation, and a skin id with a skin count. It also has an animation with a change event,
 * loot as protocol item stacks, and an optional home position with a maximum distance.
 */
using Planet.Enums;
using Planet.Service.Path;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.AITask;
using Planet.Tools.Map;
using protocol;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity
{
    public interface IMob : ILivingEntity
    {
        int Maturity { get; }
        byte SkinId { get; set; }
        bool IsChild { get; }
        IMoveEntityHelper MoveHelper { get; }
        IJumpEntityHelper JumpHelper { get; }
        Transform Head { get; set; }
        int MinTimeBetweenMoveActionMilliseconds { get; set; }
        IEntitySenses EntitySenses { get; }
        bool IsAiEnabled { get; }
        float LandMovementFactor { get; }
        /// <summary>
        /// The new modifier hides an inherited CreatureType, so a call through a base interface
        /// reaches that member, not this one.
        /// </summary>
        new CreatureType CreatureType { get; }
        IPathNavigate PathNavigate { get; }
        ILivingEntity LastAttackingEntity { get; set; }
        Vector3 AttackRadius { get; }

        void AttackEntityAsMob(ISingleplayerEntity entity);
        byte SkinCount { get; }
        pMobAnimation Animation { get; }
        bool IsHeadInWater { get; }
        void Jump();
        List<pItemStack> GetLoot();
        void SetAnimation(pMobAnimation animation);
        event Action<IMob> EntityAnimationUpdate;
        /// <summary>
        /// Takes a squared distance, matching the squared-distance methods on ISingleplayerEntity.
        /// </summary>
        bool CanInteractWithTarget(float targetDistanceSqr);
        bool CanSeeTarget();
        /// <summary>
        /// Position is nullable, in line with HomePosition and HasHome.
        /// </summary>
        void SetHomePositionAndDistance(Vector3i? position, int distance);
        int MaximumHomeDistance { get; }
        Vector3i? HomePosition { get; }
        bool HasHome { get; }
        bool CanAttackEntity(ILivingEntity entity);
    }
}
