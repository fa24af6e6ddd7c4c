/*
 * Particle effect built from its prefab resource under ParticlePoolContainer/BrewingStand; its
 * only own behavior is reporting ParticleType.BrewingStand, and pooling and transform come from
 * Particle.
 */
using Planet.Enums;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Particle
{
    public class BrewingStandParticle : Particle, IBrewingStandParticle
    {
        public BrewingStandParticle(
            [Resource("Prefabs/Particles/BrewingStandParticle", ScenePath = "ParticlePoolContainer/BrewingStand")] TestableGameObject
                obj)
            : base(obj)
        {
        }

        public override ParticleType ParticleType
        {
            get { return ParticleType.BrewingStand; }
        }
    }
}
