/*
 * Keyed version of the pooled factory. TKey is contravariant, and the interface has no access
 * modifier, so it is internal to its assembly.
 */
using Uniject.Interface;
using Planet.Tools.Pool;
using Uniject;

namespace Planet.View.Factory
{
    interface IDictionaryPoolableFactory<in TKey, TValue> : IPoolableFactory<TValue>
        where TValue : ITestableComponent, IPoolable, IReleasable
    {
        TValue Create(TKey key);
        void Put(TKey key);
    }
}
