using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Uniject.Interface;

namespace Planet.Tools.Pool
{
    /// <summary>
    /// Pool of scene objects resolved from the kernel. Handed-out items are kept in order (Get adds
    /// at the end, GetTop at the start) and are what the pool enumerates and counts; idle items
    /// wait for reuse, the most recently returned first. An item is told OnGetFromPool when handed
    /// out and OnPutToPool when returned; at most maxSize idle items are kept, and a returned item
    /// beyond that is destroyed.
    /// </summary>
    public class GameObjectPool<T> : IReleasable, IEnumerable<T> where T : IPoolable
    {
        private readonly IKernel _kernel;
        private readonly int _maxSize;
        private readonly List<T> _used = new List<T>();
        private readonly Stack<T> _free = new Stack<T>();

        /// <summary>
        /// Creates initialSize idle items at once.
        /// </summary>
        public GameObjectPool(IKernel kernel, int initialSize, int maxSize)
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
        /// Every item the pool holds, handed-out first, then idle.
        /// </summary>
        public IEnumerable<T> All
        {
            get { return _used.Concat(_free).ToList(); }
        }

        /// <summary>
        /// The number of handed-out items.
        /// </summary>
        public int Count
        {
            get { return _used.Count; }
        }

        public T Get()
        {
            bool isNewlyCreated;
            return Get(out isNewlyCreated);
        }

        /// <summary>
        /// isNewlyCreated is true when no idle item was left and a new one was resolved.
        /// </summary>
        public T Get(out bool isNewlyCreated)
        {
            var item = Take(out isNewlyCreated);
            _used.Add(item);
            return item;
        }

        /// <summary>
        /// Like Get, but the item goes first among the handed-out ones.
        /// </summary>
        public T GetTop()
        {
            bool isNewlyCreated;
            var item = Take(out isNewlyCreated);
            _used.Insert(0, item);
            return item;
        }

        /// <summary>
        /// An item that is not handed out is ignored, so returning one twice is harmless.
        /// </summary>
        public void Put(T item)
        {
            if (_used.Remove(item))
            {
                Return(item);
            }
        }

        public void PutAll()
        {
            PutRange(0, _used.Count);
        }

        /// <summary>
        /// Returns the first count handed-out items (all of them when fewer).
        /// </summary>
        public void PutFirst(int count)
        {
            PutRange(0, System.Math.Min(count, _used.Count));
        }

        /// <summary>
        /// Returns the last count handed-out items (all of them when fewer).
        /// </summary>
        public void PutLast(int count)
        {
            count = System.Math.Min(count, _used.Count);
            PutRange(_used.Count - count, count);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _used.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Hands every item, handed-out or idle, to the caller for release and forgets them.
        /// </summary>
        public IList<IReleasable> Release()
        {
            var list = All.Select(item => (IReleasable)item).ToList();
            _used.Clear();
            _free.Clear();
            return list;
        }

        private T Take(out bool isNewlyCreated)
        {
            T item;
            isNewlyCreated = _free.Count == 0;
            item = isNewlyCreated ? _kernel.Get<T>() : _free.Pop();
            item.OnGetFromPool();
            return item;
        }

        private void PutRange(int index, int count)
        {
            if (count <= 0)
            {
                return;
            }
            var items = _used.GetRange(index, count);
            _used.RemoveRange(index, count);
            foreach (var item in items)
            {
                Return(item);
            }
        }

        private void Return(T item)
        {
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
    }
}
