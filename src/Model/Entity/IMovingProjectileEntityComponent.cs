/*
 * Handles the flight of a projectile owned by a singleplayer entity. Initialize ties it to its
 * owner and top speed, Shoot launches it, and Move advances it. HitEntity is raised with the
 * entity it strikes.
 */
using System;
using Planet.Model.Singleplayer.Entity;
using UnityEngine;

namespace Planet.Model.Entity
{
    public interface IMovingProjectileEntityComponent
    {
        /// <summary>
        /// isStuck defaults to false, so a projectile starts out free unless the caller says
        /// otherwise.
        /// </summary>
        void Initialize(ISingleplayerProjectileEntity owner, float maxVelocity, bool isStuck = false);

        Vector3 CurrentVelocity { get; }
        Vector3 CurrentPos { get; }
        bool IsStuck { get; }
        bool IsFast { get; }
        float TicksSinceShot { get; }

        void Move();

        void Shoot(Vector3 velocity);
        void Shoot(Vector3 initPos, Vector3 velocity, float ticks);

        event Action<ISingleplayerEntity> HitEntity;
    }
}
