using System;
using System.Collections.Generic;
using System.Linq;

using Vellalor.Activity.Utils;

namespace Vellalor.Activity.Repositories
{
    [Serializable]
    public class Repository : IRepository
    {
        private readonly Dictionary<string, object> _InternalRepository;

        public Repository()
        {
            _InternalRepository = new Dictionary<string, object>();
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _InternalRepository.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(KeyValuePair<string, object> item)
        {
            // Unlike Add(key, value), this overload throws ArgumentException when the key is
            // already present instead of overwriting.
            _InternalRepository.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            _InternalRepository.Clear();
        }

        public bool Contains(KeyValuePair<string, object> item)
        {
            return _InternalRepository.Contains(item);
        }

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            _InternalRepository.ToList().CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<string, object> item)
        {
            // Removes by key alone, so the entry goes even when its stored value differs from
            // item.Value.
            return _InternalRepository.Remove(item.Key);
        }

        public int Count
        {
            get { return _InternalRepository.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool ContainsKey(string key)
        {
            return _InternalRepository.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            // Indexer assignment overwrites an existing key rather than throwing; a null key still
            // throws ArgumentNullException.
            _InternalRepository[key] = value;
        }

        public bool Remove(string key)
        {
            return _InternalRepository.Remove(key);
        }

        public bool TryGetValue(string key, out object value)
        {
            return _InternalRepository.TryGetValue(key, out value);
        }

        public object this[string key]
        {
            // Throws KeyNotFoundException for an absent key; TryGetValue avoids that.
            get { return _InternalRepository[key]; }
            set { _InternalRepository[key] = value; }
        }

        public ICollection<string> Keys
        {
            // Returns the dictionary's live key collection, which reflects later additions and
            // removals.
            get { return _InternalRepository.Keys; }
        }

        public ICollection<object> Values
        {
            get { return _InternalRepository.Values; }
        }

        public IRepository Clone()
        {
            return (Repository)Serialization.Clone(this);
        }
    }
}
