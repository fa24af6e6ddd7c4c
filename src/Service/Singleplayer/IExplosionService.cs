/*
 * Declares an explosion from a source entity with a float power.
 */
using Planet.Model.Singleplayer.Entity;
using Uniject.Interface;

namespace Planet.Service.Singleplayer
{
    public interface IExplosionService : IReleasable
    {
        void DoExplosion(ISingleplayerEntity explosionSource, float power);
    }
}
