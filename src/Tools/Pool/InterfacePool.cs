using System.Collections.Generic;
using Ninject;

namespace Planet.Tools.Pool
{
    /// <summary>
    /// Pool of plain objects resolved from the kernel by their interface. Get reuses the most
    /// recently returned object, or resolves a new one; at most maxSize returned objects are kept
    /// and the rest are left to the garbage collector.
    /// </summary>
    public class InterfacePool<T> where T : class
    {
        private readonly IKernel _kernel;
        private readonly Stack<T> _free = new Stack<T>();
        private uint _maxSize;

        /// <summary>
        /// Creates initialSize idle objects at once.
        /// </summary>
        public InterfacePool(IKernel kernel, uint initialSize, uint maxSize)
        {
            _kernel = kernel;
            _maxSize = maxSize;
            for (var i = 0; i < initialSize; i++)
            {
                _free.Push(_kernel.Get<T>());
            }
        }

        public T Get()
        {
            return _free.Count > 0 ? _free.Pop() : _kernel.Get<T>();
        }

        public void Put(T item)
        {
            if (_free.Count < _maxSize)
            {
                _free.Push(item);
            }
        }

        /// <summary>
        /// Sets how many returned objects are kept, dropping the surplus at once.
        /// </summary>
        public void Resize(uint maxSize)
        {
            _maxSize = maxSize;
            while (_free.Count > _maxSize)
            {
                _free.Pop();
            }
        }
    }
}
