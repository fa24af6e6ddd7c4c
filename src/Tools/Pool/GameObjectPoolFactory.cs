using Ninject;
using Planet.View.Audio;
using Planet.View.SFX;

namespace Planet.Tools.Pool
{
    /// <summary>
    /// Makes the pools of short-lived scene objects: sound sources and soul effects. Pools start
    /// empty and keep at most MaxPoolSize idle objects.
    /// </summary>
    public class GameObjectPoolFactory : IGameObjectPoolFactory
    {
        private const int MaxPoolSize = 20;

        private readonly IKernel _kernel;

        public GameObjectPoolFactory(IKernel kernel)
        {
            _kernel = kernel;
        }

        public GameObjectPool<ISoundSourceView> CreateSoundSourcePool()
        {
            return new GameObjectPool<ISoundSourceView>(_kernel, 0, MaxPoolSize);
        }

        public GameObjectPool<ISoulFxView> CreateSoulFxPool()
        {
            return new GameObjectPool<ISoulFxView>(_kernel, 0, MaxPoolSize);
        }
    }
}
