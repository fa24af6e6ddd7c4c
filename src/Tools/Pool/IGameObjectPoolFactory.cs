/*
 * Builds GameObjectPool instances for sound source views and soul effect views.
 */
using Planet.View.Audio;
using Planet.View.SFX;

namespace Planet.Tools.Pool
{
    public interface IGameObjectPoolFactory
    {
        GameObjectPool<ISoundSourceView> CreateSoundSourcePool();

        GameObjectPool<ISoulFxView> CreateSoulFxPool();
    }
}
