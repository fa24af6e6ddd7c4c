/*
 * Projectile whose Initialize adds a leading metadata argument to the base projectile overload,
 * exposed back through Metadata.
 */
using Planet.Controller.Environment;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity
{
    public interface ISingleplayerArrow : ISingleplayerProjectileEntity
    {
        int Metadata { get; }

        void Initialize(int metadata, long id, Vector3 position, float yaw, float pich, pMapEntityType mapEntityType, IEnvironmentController environmentController,  bool isStuck = false);
    }
}
