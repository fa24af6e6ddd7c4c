/*
 * Gives pooled objects OnGetFromPool and OnPutToPool hooks, on top of release and runtime
 * instantiation.
 */
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Interface;

namespace Planet.Tools.Pool
{
    public interface IPoolable : IRuntimeInstantiatedItem, IReleasable, ITestableComponent
    {
        void OnGetFromPool();

        void OnPutToPool();
    }
}
