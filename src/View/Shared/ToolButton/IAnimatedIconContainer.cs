/*
 * Pooled animation container built from icon textures that travel from a source position to a
 * target position. It keeps the source slot and passes itself through AnimationFinished.
 */
using System;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using UnityEngine;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Shared.ToolButton
{
    public interface IAnimatedIconContainer : IRuntimeInstantiatedItem, IPoolable, IReleasable
    {
        event Action<IAnimatedIconContainer> AnimationFinished;

        int SourceSlot { get; }

        void Initialize(UITexture[] iconTextures, Vector3 sourcePosition, Vector3 targetPosition, int sourceSlot);
    }
}
