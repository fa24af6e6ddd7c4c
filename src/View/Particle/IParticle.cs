/*
 * Pooled, releasable particle effect. It exposes its ParticleSystem array, its ParticleType, a
 * settable Position, a write-only int Rotation and an IsDestroyed flag.
 */
using Planet.Enums;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using UnityEngine;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Particle
{
    public interface IParticle : IPoolable, IRuntimeInstantiatedItem, IReleasable
    {
        ParticleSystem[] ParticleSystems { get; }
        ParticleType ParticleType { get; }
        Vector3 Position { get; set; }
        bool IsDestroyed { get; }
        int Rotation { set; }
    }
}
