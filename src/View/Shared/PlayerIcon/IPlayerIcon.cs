/*
 * Pooled player icon initialized from a texture. It can swap skin textures, rotate by an angle, be
 * tinted, be blackened through a write-only flag, toggle its animation and renderer, and report
 * clicks with no arguments.
 */
using System;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using UnityEngine;
using Uniject.Interface;

namespace Planet.View.Shared.PlayerIcon
{
    public interface IPlayerIcon : IPoolable, IRuntimeInstantiatedItem, IReleasable
    {
        event Action Clicked;
        bool Blackened { set; }

        void EnablePlayerRenderer(bool state);
        void Initialize(Texture texture);
        void Rotate(float angle);
        void SetAnimationState(bool state);
        void SetColor(Color color);
        void SetSkin(Texture texture);
    }
}
