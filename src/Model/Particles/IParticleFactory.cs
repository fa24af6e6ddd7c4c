/*
 * Declares a factory that hands out IParticle instances for nine named effects: torch, furnace,
 * lava, brewing stand, explosion, splash, fertilizer, ender chest and fire block. It also takes
 * particles back through PutToCache.
 */
using Planet.View.Particle;

namespace Planet.Model.Particles
{
    public interface IParticleFactory
    {
        IParticle CreateTorchParticle();
        IParticle CreateFurnaceParticle();
        IParticle CreateLavaParticle();
        IParticle CreateBrewingStandParticle();
        IParticle CreateExplosionParticle();
        IParticle CreateSplashParticle();
        IParticle CreateFertilizerParticle();
        IParticle CreateEnderChestParticle();
        IParticle CreateFireBlockParticle();
        void PutToCache(IParticle particle);
    }
}
