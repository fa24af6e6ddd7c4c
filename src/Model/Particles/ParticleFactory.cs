/*
 * Hands out pooled particle objects of nine kinds and takes them back. Each Create method draws
 * from its own GameObjectPool, and PutToCache reads the particle's ParticleType to send it back
 * into the matching pool. A particle therefore makes a round trip: a Create call, use by the
 * caller, then PutToCache. The pools are built once in the constructor from the Ninject kernel and
 * live as long as the factory.
 */
using System;
using Ninject;
using Planet.Tools.Pool;
using Planet.View.Particle;

namespace Planet.Model.Particles
{
    public class ParticleFactory : IParticleFactory
    {
        /// <summary>
        /// Each pool field is read by exactly one Create method and filled again by exactly one
        /// PutToCache case, so adding a kind means touching the field, the constructor, a Create
        /// method and a switch case.
        /// </summary>
        private readonly GameObjectPool<ITorchParticle> _torchParticlePool;
        private readonly GameObjectPool<IFurnaceParticle> _furnaceParticlePool;
        private readonly GameObjectPool<ILavaParticle> _lavaParticlePool;
        private readonly GameObjectPool<IBrewingStandParticle> _brewingStandParticlePool;
        private readonly GameObjectPool<IExplosionParticle> _explosionParticlePool;
        private readonly GameObjectPool<ISplashParticle> _splashParticlePool;
        /// <summary>
        /// The field is named for ender chests but typed for IPrivateChestParticle.
        /// CreateEnderChestParticle takes from it, and the ParticleType.PrivateChest case returns
        /// objects to it.
        /// </summary>
        private readonly GameObjectPool<IPrivateChestParticle> _enderChestParticlePool;
        private readonly GameObjectPool<IFertilizerParticle> _fertilizerParticlePool;
        private readonly GameObjectPool<IFireBlockParticle> _fireBlockParticlePool;

        /// <summary>
        /// All nine pools get the same kernel and the same pair of arguments, 0 and 20, so a change
        /// to these arguments has to be repeated on every line.
        /// </summary>
        public ParticleFactory(IKernel kernel)
        {
            _torchParticlePool = new GameObjectPool<ITorchParticle>(kernel, 0, 20);
            _furnaceParticlePool = new GameObjectPool<IFurnaceParticle>(kernel, 0, 20);
            _lavaParticlePool = new GameObjectPool<ILavaParticle>(kernel, 0, 20);
            _brewingStandParticlePool = new GameObjectPool<IBrewingStandParticle>(kernel, 0, 20);
            _explosionParticlePool = new GameObjectPool<IExplosionParticle>(kernel, 0, 20);
            _splashParticlePool = new GameObjectPool<ISplashParticle>(kernel, 0, 20);
            _enderChestParticlePool = new GameObjectPool<IPrivateChestParticle>(kernel, 0, 20);
            _fertilizerParticlePool = new GameObjectPool<IFertilizerParticle>(kernel, 0, 20);
            _fireBlockParticlePool = new GameObjectPool<IFireBlockParticle>(kernel, 0, 20);
        }

        public IParticle CreateTorchParticle()
        {
            // The object comes back typed only as IParticle, so the caller works through the
            // shared interface until it hands the object to PutToCache.
            var toReturn = _torchParticlePool.Get();
            return toReturn;
        }

        public IParticle CreateFurnaceParticle()
        {
            var toReturn = _furnaceParticlePool.Get();
            return toReturn;
        }

        public IParticle CreateLavaParticle()
        {
            var toReturn = _lavaParticlePool.Get();
            return toReturn;
        }

        public IParticle CreateBrewingStandParticle()
        {
            var toReturn = _brewingStandParticlePool.Get();
            return toReturn;
        }

        public IParticle CreateExplosionParticle()
        {
            var toReturn = _explosionParticlePool.Get();
            return toReturn;
        }

        public IParticle CreateSplashParticle()
        {
            var toReturn = _splashParticlePool.Get();
            return toReturn;
        }

        public IParticle CreateEnderChestParticle()
        {
            var toReturn = _enderChestParticlePool.Get();
            return toReturn;
        }

        public IParticle CreateFertilizerParticle()
        {
            var toReturn = _fertilizerParticlePool.Get();
            return toReturn;
        }

        public IParticle CreateFireBlockParticle()
        {
            var toReturn = _fireBlockParticlePool.Get();
            return toReturn;
        }

        /// <summary>
        /// Routing depends only on the ParticleType the object reports, not on how it was obtained.
        /// A null particle throws NullReferenceException at the switch.
        /// </summary>
        public void PutToCache(IParticle particle)
        {
            switch (particle.ParticleType)
            {
                case Enums.ParticleType.Torch:
                    // The cast to the concrete class throws InvalidCastException if an object
                    // reports Torch but is some other class, so ParticleType and runtime class
                    // must agree; the same holds for every case below.
                    _torchParticlePool.Put((TorchParticle) particle);
                    break;
                case Enums.ParticleType.Furnace:
                    _furnaceParticlePool.Put((FurnaceParticle) particle);
                    break;
                case Enums.ParticleType.Lava:
                    _lavaParticlePool.Put((LavaParticle) particle);
                    break;
                case Enums.ParticleType.BrewingStand:
                    _brewingStandParticlePool.Put((BrewingStandParticle) particle);
                    break;
                case Enums.ParticleType.Explosion:
                    _explosionParticlePool.Put((ExplosionParticle) particle);
                    break;
                case Enums.ParticleType.Fertilizer:
                    _fertilizerParticlePool.Put((FertilizerParticle) particle);
                    break;
                case Enums.ParticleType.PrivateChest:
                    _enderChestParticlePool.Put((PrivateChestParticle) particle);
                    break;
                case Enums.ParticleType.Splash:
                    _splashParticlePool.Put((SplashParticle) particle);
                    break;
                case Enums.ParticleType.FireBlock:
                    _fireBlockParticlePool.Put((FireBlockParticle) particle);
                    break;
                // Any ParticleType value not listed above throws here rather than being dropped
                // silently.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
