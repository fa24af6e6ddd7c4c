/*
 * Pooled soul effect shown for an IEnemyView, with isShowSoul defaulting to true. SoulDestroy
 * passes a long and the concrete SoulFxView, and KillTween is exposed separately.
 */
using System;
using Planet.Tools.Pool;
using Planet.View.Entity;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Interface;

namespace Planet.View.SFX
{
    public interface ISoulFxView : IPoolable, IRuntimeInstantiatedItem, IReleasable
    {
        event Action<long, SoulFxView> SoulDestroy;
        void KillTween();
        void ShowEnemySoul(IEnemyView enemyView, bool isShowSoul = true);
    }
}
