/*
 * Particle effect built from its prefab under ParticlePoolContainer/Torch; it only reports
 * ParticleType.Torch, with pooling and transform handling from the Particle base.
 */
using Planet.Enums;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Particle
{
    public class TorchParticle : Particle, ITorchParticle
    {
        public TorchParticle([Resource("Prefabs/Particles/TorchParticle", ScenePath = "ParticlePoolContainer/Torch")] TestableGameObject obj)
            : base(obj)
        {
        }

        public override ParticleType ParticleType
        {
            get { return ParticleType.Torch; }
        }
    }
}
