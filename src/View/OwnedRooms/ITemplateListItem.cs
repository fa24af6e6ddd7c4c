/*
 * Pooled template entry placed under a parent ITransform with a sprite name and an object name.
 * Select toggles it, and it reports clicks with no arguments.
 */
using System;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Interface;

namespace Planet.View.OwnedRooms
{
    public interface ITemplateListItem : IPoolable, IRuntimeInstantiatedItem, IReleasable
    {
        event Action Clicked;

        void Initialize(ITransform parent, string spriteName, string objName);
		void Select(bool value);
    }
}
