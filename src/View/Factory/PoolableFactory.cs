/*
 * Generic factory whose Create takes objects from a pool instead of building new ones. Put and
 * PutAll return objects to the pool, and enumeration covers the pool. The explicit Release hands
 * back every item in the pool's All collection for the caller to release; it releases none of them
 * itself.
 */
namespace Planet.View.Factory
{
    using System.Collections;
    using System.Collections.Generic;

    using Ninject;

    using Planet.Tools.Pool;

    using Uniject;
    using Uniject.Interface;

    public class PoolableFactory<T>: GenericFactory<T>, IPoolableFactory<T> where T : ITestableComponent, IPoolable, IReleasable
    {
        private readonly GameObjectPool<T> _itemPool;

        public PoolableFactory(IKernel kernel) :
            base(kernel)
        {
            _itemPool = new GameObjectPool<T>(kernel, 0, 40);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _itemPool.GetEnumerator();
        }

        /// <summary>
        /// Overrides the base creation so every object comes from the pool and can later be
        /// returned with Put.
        /// </summary>
        public override T Create()
        {
            return _itemPool.Get();
        }

        public virtual void Put(T item)
        {
            _itemPool.Put(item);
        }

        public virtual void PutAll()
        {
            _itemPool.PutAll();
        }

        IList<IReleasable> IReleasable.Release()
        {
            List<IReleasable> list = new List<IReleasable>();
            // Copies each item into a new list, so the caller can release the items without
            // changing the pool's collection.
            foreach(T item in _itemPool.All)
            {
                list.Add(item);
            }
            return list;
        }
    }
}
