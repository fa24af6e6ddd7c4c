/*
 * Particle effect built from its prefab under ParticlePoolContainer/Explosion; it only reports
 * ParticleType.Explosion, and pooling and transform handling come from the Particle base.
 */
using Planet.Enums;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Particle
{
    public class ExplosionParticle : Particle, IExplosionParticle
    {
        public ExplosionParticle(
            [Resource("Prefabs/Particles/ExplosionParticle", ScenePath = "ParticlePoolContainer/Explosion")] TestableGameObject obj)
            : base(obj)
        {
        }

        public override ParticleType ParticleType
        {
            get { return ParticleType.Explosion; }
        }
    }
}
