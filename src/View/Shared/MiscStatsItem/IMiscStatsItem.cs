/*
 * Pooled stats item initialized with a MiscStatsType and two ticks, initializationTick and
 * tillTick, and then refreshed by passing the current tick to Update.
 */
using Planet.Enums.View;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Shared.MiscStatsItem
{
    public interface IMiscStatsItem : IRuntimeInstantiatedItem, IPoolable, IReleasable
    {
        void Initialize(ITransform parent, MiscStatsType type, long initializationTick, long tillTick);
        void Update(long currentTick);
    }
}
