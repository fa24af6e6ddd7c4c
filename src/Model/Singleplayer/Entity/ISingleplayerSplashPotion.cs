using Planet.Controller.Environment;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity
{
    /// <summary>
    /// The metadata selects which potion is thrown.
    /// </summary>
    public interface ISingleplayerSplashPotion : ISingleplayerProjectileEntity
    {
        int Metadata { get; }

        void Initialize(int metadata, long id, Vector3 position, float yaw, float pich, pMapEntityType mapEntityType, IEnvironmentController environmentController, bool isStuck = false);
    }
}
