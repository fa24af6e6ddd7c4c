/*
 * A particle that can also be tinted from an int metadata value.
 */
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Uniject.Interface;

namespace Planet.View.Particle
{
    public interface ISplashParticle : IParticle
    {
        void SetColor(int metadata);
    }
}
