/*
 * Particle effect built from its prefab under ParticlePoolContainer/Furnace; it only reports
 * ParticleType.Furnace, with pooling and transform handling from the Particle base.
 */
using Planet.Enums;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Particle
{
    public class FurnaceParticle : Particle, IFurnaceParticle
    {
        public FurnaceParticle(
            [Resource("Prefabs/Particles/FurnaceParticle", ScenePath = "ParticlePoolContainer/Furnace")] TestableGameObject obj)
            : base(obj)
        {
        }

        public override ParticleType ParticleType
        {
            get { return ParticleType.Furnace; }
        }
    }
}
