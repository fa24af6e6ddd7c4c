/*
 * Pooled, releasable outline view attached to a target by passing an ITransform to SetAnchor.
 */
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Shared.Outline
{
    public interface IOutlineView : IPoolable, IRuntimeInstantiatedItem, IReleasable
    {
        void SetAnchor(ITransform transform);
    }
}
