/*
 * Pooled daily bonus entry initialized under a parent with a quantity and a day. It can be marked
 * as current or last and shaded, and its Clicked passes an int.
 */
using System;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using UnityEngine;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Shared.Windows.DailyBonus
{
    public interface IDailyBonusItem : IPoolable, IRuntimeInstantiatedItem, IReleasable
    {
        event Action<int> Clicked;

        UIWidget Widget { get; }

        void Initialize(ITransform parent, int quantity, int day);
        void SetCurrent();
        void SetLastBonus();
        void Shade(bool enable);
    }
}
