/*
 * Contract for living singleplayer entities. It covers health and maximum health, and attack,
 * damage, jump and speed modifiers held as IValue. It also covers breath, burning and cactus
 * components, a status-effect factory, and attack and revenge targets. Its events pass the entity
 * id as a long rather than the entity. Movement goes through velocity, forward vectors and
 * collision calls, and pathing uses block path weights and home-distance checks.
 */
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.StatusEffects;
using Planet.Service.Path;
using Planet.Service.Singleplayer.Components;
using Planet.Tools.Map;
using protocol;
using System;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity
{
    public interface ILivingEntity : ISingleplayerEntity
    {
        event Action<long> BurningStatusChange;
        /// <summary>
        /// Arguments are the entity id, an int, the source entity and the damage type.
        /// </summary>
        event Action<long, int, ISingleplayerEntity, pDamageType> ReceiveDamage;
        event Action<long, pStatusEffects> StatusEffectsUpdated;

        ILivingEntity RevengeTarget { get; set; }
        ILivingEntity AttackTarget { get; set; }
        IValue AttackPoints { get; }
        ISingleplayerBreath Breath { get; }
        ISingleplayerBurning Burning { get; }
        ICactusCollision CactusCollision { get; }
        IValue DamageModifier { get; }
        float MaxJumpHeight { get; }
        float Health { get; set; }
        bool IsAfraidOfSunlight { get; }
        bool IsAlive { get; }
        bool IsBurning { get; set; }
        IValue JumpHeightModifier { get; }
        float MaxHealth { get; }
        float Speed { get; }
        IValue SpeedModifier { get; }
        IStatusEffectFactory StatusEffectsFactory { get; }
        long TicksLeftBeforeAttakerReset { get; }

        /// <summary>
        /// Float overload beside the Vector3 AddVelocity declared on ISingleplayerEntity.
        /// </summary>
        void AddVelocity(float x, float y, float z);
        void ApplyEntityCollision(ILivingEntity entity);
        /// <summary>
        /// Takes potion metadata, a distance and the list of effect types to apply.
        /// </summary>
        void ApplySplashStatusEffects(int metadata, float distance, System.Collections.Generic.List<pStatusEffectType> effects);
        void CollideWithEntity(ILivingEntity entity);
        void EatGrassBonus();
        /// <summary>
        /// Overload of ISingleplayerEntity.Initialize with an extra isSurvival flag.
        /// </summary>
        void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType, bool isSurvival);
        void Reset();
        void UpdateStatusEffects();

        Vector3 GetForward();
        /// <summary>
        /// Takes Euler angles, while SetForward takes a direction vector.
        /// </summary>
        void SetForwardByAngles(Vector3 eulerAgnles);
        void SetForward(Vector3 forward);
        float GetBlockPathWeight(int x, int y, int z);

        /// <summary>
        /// The same check is offered with separate coordinates or with a Vector3i.
        /// </summary>
        bool IsWithinHomeDistance(int x, int y, int z);
        bool IsWithinHomeDistance(Vector3i position);

        /// <summary>
        /// IMob adds a parameterless CanSeeTarget beside this one.
        /// </summary>
        bool CanSeeTarget(ILivingEntity targetEntity);
    }
}
