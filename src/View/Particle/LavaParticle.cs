/*
 * Particle effect built from its prefab under ParticlePoolContainer/Lava; it only reports
 * ParticleType.Lava, with pooling and transform handling from the Particle base.
 */
using Planet.Enums;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Particle
{
    public class LavaParticle : Particle, ILavaParticle
    {
        public LavaParticle([Resource("Prefabs/Particles/LavaParticle", ScenePath = "ParticlePoolContainer/Lava")] TestableGameObject obj)
            : base(obj)
        {
        }

        public override ParticleType ParticleType
        {
            get { return ParticleType.Lava; }
        }
    }
}
