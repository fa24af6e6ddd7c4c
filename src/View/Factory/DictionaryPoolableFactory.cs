/*
 * Adds a key-to-object map on top of the pooled factory, so each key has at most one live object.
 * Create(key) returns the mapped object or takes a new one from the pool. Put(key) returns the
 * object to the pool and forgets the key. The keyless overloads log an error but still run, and
 * they keep the map in step.
 */
namespace Planet.View.Factory
{
    using System.Collections.Generic;
    using System.Linq;

    using Ninject;

    using Planet.Tools;
    using Planet.Tools.Pool;

    using Uniject;
    using Uniject.Interface;

    internal class DictionaryPoolableFactory<TKey, TValue> : PoolableFactory<TValue>, IDictionaryPoolableFactory<TKey, TValue> where TValue : ITestableComponent, IPoolable, IReleasable
    {
        private readonly Dictionary<TKey, TValue> _poolDictionary = new Dictionary<TKey, TValue>();

        public DictionaryPoolableFactory(IKernel kernel) : base(kernel)
        {
        }

        /// <summary>
        /// An existing key returns the object already mapped to it after calling its OnPutToPool;
        /// nothing new is taken from the pool.
        /// </summary>
        public TValue Create(TKey key)
        {
            TValue value;
            if(!_poolDictionary.ContainsKey(key))
            {
                value = base.Create();
                _poolDictionary.Add(key, value);
            }
            else
            {
                value = _poolDictionary[key];
                value.OnPutToPool();
            }
            return value;
        }

        /// <summary>
        /// An unknown key is ignored, so putting the same key twice is harmless.
        /// </summary>
        public void Put(TKey key)
        {
            TValue value;
            if(!_poolDictionary.TryGetValue(key, out value))
            {
                return;
            }
            base.Put(value);
            _poolDictionary.Remove(key);
        }

        [System.Obsolete]
        public override TValue Create()
        {
            SLogger.LogError("Don't use this method in DictionaryPoolableFactory");
            return base.Create();
        }

        [System.Obsolete]
        public override void Put(TValue item)
        {
            SLogger.LogError("Don't use this method in DictionaryPoolableFactory");
            // Finds the item's key by a linear search over the map; an item that is not in the map
            // only goes back to the pool.
            var pair = _poolDictionary.FirstOrDefault(kv => kv.Value.Equals(item));
            if(!pair.Equals(default(KeyValuePair<TKey, TValue>)))
            {
                _poolDictionary.Remove(pair.Key);
            }
            base.Put(item);
        }

        /// <summary>
        /// Clears the map first, so no key still refers to an object that has gone back to the
        /// pool.
        /// </summary>
        public override void PutAll()
        {
            _poolDictionary.Clear();
            base.PutAll();
        }
    }
}
