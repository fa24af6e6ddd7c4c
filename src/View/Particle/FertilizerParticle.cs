/*
 * Particle effect built from its prefab under ParticlePoolContainer/Fertilizer; it only reports
 * ParticleType.Fertilizer, and pooling and transform handling come from the Particle base.
 */
using Planet.Enums;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Particle
{
    public class FertilizerParticle : Particle, IFertilizerParticle
    {
        public FertilizerParticle(
            [Resource("Prefabs/Particles/FertilizerParticle", ScenePath = "ParticlePoolContainer/Fertilizer")] TestableGameObject
                obj)
            : base(obj)
        {
        }

        public override ParticleType ParticleType
        {
            get { return ParticleType.Fertilizer; }
        }
    }
}
