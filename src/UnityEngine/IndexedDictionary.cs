using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Dictionary kept as two parallel lists, so entries are read by position as well as by key
    /// and stay in the order they were added. Keys and Values are the lists themselves: a caller
    /// that reorders one must reorder the other the same way. Lookups by key scan Keys.
    /// </summary>
    public class IndexedDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        public IndexedDictionary()
        {
            Keys = new List<TKey>();
            Values = new List<TValue>();
        }

        public IndexedDictionary(int capacity)
        {
            Keys = new List<TKey>(capacity);
            Values = new List<TValue>(capacity);
        }

        public List<TKey> Keys { get; private set; }

        public List<TValue> Values { get; private set; }

        public int Count
        {
            get { return Keys.Count; }
        }

        /// <summary>
        /// A missing key throws KeyNotFoundException.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                var index = IndexOfKey(key);
                if (index < 0)
                {
                    throw new KeyNotFoundException(string.Format("Key {0} is not in the dictionary", key));
                }
                return Values[index];
            }
        }

        /// <summary>
        /// Appends the entry; a key already present throws, as Dictionary.Add does.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            if (IndexOfKey(key) >= 0)
            {
                throw new System.ArgumentException(string.Format("An item with the key {0} has already been added", key));
            }
            Keys.Add(key);
            Values.Add(value);
        }

        /// <summary>
        /// Appends every entry of the other dictionary in its order.
        /// </summary>
        public void AddRange(IndexedDictionary<TKey, TValue> other)
        {
            for (var i = 0; i < other.Count; i++)
            {
                Add(other.Keys[i], other.Values[i]);
            }
        }

        public void Clear()
        {
            Keys.Clear();
            Values.Clear();
        }

        public bool ContainsKey(TKey key)
        {
            return IndexOfKey(key) >= 0;
        }

        /// <summary>
        /// The position of the key, or -1 when it is absent.
        /// </summary>
        public int IndexOfKey(TKey key)
        {
            return Keys.IndexOf(key);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            for (var i = 0; i < Keys.Count; i++)
            {
                yield return new KeyValuePair<TKey, TValue>(Keys[i], Values[i]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
