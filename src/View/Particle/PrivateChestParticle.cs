/*
 * Particle effect built from its prefab under ParticlePoolContainer/PrivateChest; its only own
 * behavior is reporting ParticleType.PrivateChest, and pooling and transform come from Particle.
 */
using Planet.Enums;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Particle
{
    public class PrivateChestParticle : Particle, IPrivateChestParticle
    {
        public PrivateChestParticle(
            [Resource("Prefabs/Particles/PrivateChestParticle", ScenePath = "ParticlePoolContainer/PrivateChest")] TestableGameObject
                obj)
            : base(obj)
        {
        }

        public override ParticleType ParticleType
        {
            get { return ParticleType.PrivateChest; }
        }
    }
}
