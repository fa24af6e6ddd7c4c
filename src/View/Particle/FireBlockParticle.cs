/*
 * Particle effect built from its prefab under ParticlePoolContainer/FireBlock; it only reports
 * ParticleType.FireBlock, and pooling and transform handling come from the Particle base.
 */
using Planet.Enums;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Particle
{
    public class FireBlockParticle : Particle, IFireBlockParticle
    {
        public FireBlockParticle(
            [Resource("Prefabs/Particles/FireBlockParticle", ScenePath = "ParticlePoolContainer/FireBlock")] TestableGameObject obj)
            : base(obj)
        {
        }

        public override ParticleType ParticleType
        {
            get { return ParticleType.FireBlock; }
        }
    }
}
