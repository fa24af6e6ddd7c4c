/*
 * Releasable view that shows eating particles from a texture rectangle and a light colour.
 */
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.SFX
{
    public interface IEatingSfxView : IReleasable
    {
        void ShowEatenParticles(Rect textureRect, Color particlesLight);
    }
}
