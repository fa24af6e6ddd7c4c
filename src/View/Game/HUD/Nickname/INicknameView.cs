/*
 * Pooled nickname label bound to an IEnemyView through Initialize; Target reads that binding back.
 */
using Planet.Tools.Pool;
using Planet.View.Entity;
using Planet.View.Game.Shared;
using Uniject;

namespace Planet.View.Game.HUD.Nickname
{
    public interface INicknameView : IPoolable, IRuntimeInstantiatedItem
    {
        IEnemyView Target { get; }

        void Initialize(IEnemyView target);

        void UpdatePositionAndColor();
    }
}
