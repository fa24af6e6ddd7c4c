/*
 * Spawns particles at world positions, with yaw defaulting to 0 and a separate splash call taking
 * int metadata. It has its own Dispose as well as being IReleasable.
 */
using Planet.Enums;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.ParticleGenerator
{
    public interface IParticleGeneratorService : IReleasable
    {
        void CreateParticle(ParticleType particleType, Vector3 worldPosition, int yaw = 0);
        void CreateSplashParticle(Vector3 worldPosition, int metadata);
        void Activate();
        void Deactivate();
        void Dispose();
        void EnableRenderers(bool value);
    }
}
