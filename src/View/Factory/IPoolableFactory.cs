/*
 * Pooled factory contract: Put takes one item and PutAll takes no argument, and the factory is
 * enumerable, so its items can be walked with foreach.
 */
using System.Collections.Generic;
using Uniject.Interface;
using Planet.Tools.Pool;
using Uniject;

namespace Planet.View.Factory
{
    public interface IPoolableFactory<T> : IGenericFactory<T>, IReleasable, IEnumerable<T>
        where T : IPoolable, ITestableComponent, IReleasable
    {
        void Put(T item);
        void PutAll();
    }
}
