using System.Collections.Generic;
using System.Linq;
using Ninject;
using Uniject.Interface;

namespace Planet.Tools.Pool
{
    /// <summary>
    /// Pool of scene objects resolved from the kernel that keeps no order among handed-out items,
    /// so getting and returning cost the same whatever the pool holds. Items are told
    /// OnGetFromPool and OnPutToPool; at most maxSize idle items are kept, and returned items
    /// beyond that are destroyed.
    /// </summary>
    public class FastGameObjectPool<T> : IReleasable where T : IPoolable
    {
        private readonly IKernel _kernel;
        private readonly HashSet<T> _used = new HashSet<T>();
        private readonly Stack<T> _free = new Stack<T>();
        private uint _maxSize;

        /// <summary>
        /// Creates initialSize idle items at once.
        /// </summary>
        public FastGameObjectPool(IKernel kernel, uint initialSize, uint maxSize)
        {
            _kernel = kernel;
            _maxSize = maxSize;
            for (var i = 0; i < initialSize; i++)
            {
                var item = _kernel.Get<T>();
                item.OnPutToPool();
                _free.Push(item);
            }
        }

        /// <summary>
        /// isNewlyCreated is true when no idle item was left and a new one was resolved.
        /// </summary>
        public T Get(out bool isNewlyCreated)
        {
            isNewlyCreated = _free.Count == 0;
            var item = isNewlyCreated ? _kernel.Get<T>() : _free.Pop();
            item.OnGetFromPool();
            _used.Add(item);
            return item;
        }

        /// <summary>
        /// An item that is not handed out is ignored, so returning one twice is harmless.
        /// </summary>
        public void Put(T item)
        {
            if (!_used.Remove(item))
            {
                return;
            }
            item.OnPutToPool();
            if (_free.Count < _maxSize)
            {
                _free.Push(item);
            }
            else
            {
                item.Obj.Destroy();
            }
        }

        /// <summary>
        /// Sets how many idle items are kept; idle items beyond the new size are destroyed.
        /// </summary>
        public void Resize(uint maxSize)
        {
            _maxSize = maxSize;
            while (_free.Count > _maxSize)
            {
                _free.Pop().Obj.Destroy();
            }
        }

        /// <summary>
        /// Hands every item, handed-out or idle, to the caller for release and forgets them.
        /// </summary>
        public IList<IReleasable> Release()
        {
            var list = _used.Concat(_free).Select(item => (IReleasable)item).ToList();
            _used.Clear();
            _free.Clear();
            return list;
        }
    }
}
