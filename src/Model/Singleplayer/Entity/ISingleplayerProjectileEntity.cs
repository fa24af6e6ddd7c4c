/*
 * Projectile contract. Initialize places it with yaw, pitch and an environment controller,
 * optionally already stuck, and Shoot takes a velocity. It exposes a moving-projectile component,
 * the settable source entity id, and its velocity and initial position.
 */
using Planet.Controller.Environment;
using Planet.Model.Entity;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity
{
    public interface ISingleplayerProjectileEntity : ISingleplayerEntity
    {
        IMovingProjectileEntityComponent MovingProjectileEntityComponent { get; }
        long SourceEntityId { get; set; }
        Vector3 Velocity { get; }
        Vector3 InitPos { get; }

        void Initialize(long id, Vector3 position, float yaw, float pich, pMapEntityType mapEntityType, IEnvironmentController environmentController, bool isStuck = false);
        void Shoot(Vector3 velocity);
    }
}
