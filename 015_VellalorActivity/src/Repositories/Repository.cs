/*
 * Keeps RepositoryItem values under string keys by passing each dictionary and collection call
 * straight to one private Dictionary, so the class can stand in for an IDictionary. Clone returns
 * a separate Repository produced by the Serialization helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Vellalor.Activity.Utils;

namespace Vellalor.Activity.Repositories
{
    [Serializable]
    public class Repository : IRepository
    {
        private readonly Dictionary<string, RepositoryItem> _InternalRepository;

        public Repository()
        {
            _InternalRepository = new Dictionary<string, RepositoryItem>();
        }

        public IEnumerator<KeyValuePair<string, RepositoryItem>> GetEnumerator()
        {
            return _InternalRepository.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Unlike Add(key, value), this throws on a key that is already present, because
        /// Dictionary.Add rejects duplicates.
        /// </summary>
        public void Add(KeyValuePair<string, RepositoryItem> item)
        {
            _InternalRepository.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            _InternalRepository.Clear();
        }

        public bool Contains(KeyValuePair<string, RepositoryItem> item)
        {
            // A match needs both the key and an equal value, not just the key.
            return _InternalRepository.Contains(item);
        }

        public void CopyTo(KeyValuePair<string, RepositoryItem>[] array, int arrayIndex)
        {
            // Copies into a list snapshot first, then into the target array starting at
            // arrayIndex.
            _InternalRepository.ToList().CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<string, RepositoryItem> item)
        {
            // Removes by key alone, so the pair's value is ignored and a differing value still
            // removes the entry.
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

        public void Add(string key, RepositoryItem value)
        {
            // Writes through the indexer, so a duplicate key replaces the old item instead of
            // throwing.
            _InternalRepository[key] = value;
        }

        public bool Remove(string key)
        {
            return _InternalRepository.Remove(key);
        }

        public bool TryGetValue(string key, out RepositoryItem value)
        {
            return _InternalRepository.TryGetValue(key, out value);
        }

        public RepositoryItem this[string key]
        {
            // A missing key throws KeyNotFoundException; use TryGetValue to avoid this.
            get { return _InternalRepository[key]; }
            set { _InternalRepository[key] = value; }
        }

        public ICollection<string> Keys
        {
            // Returns the dictionary's live key view, which reflects later changes.
            get { return _InternalRepository.Keys; }
        }

        public ICollection<RepositoryItem> Values
        {
            get { return _InternalRepository.Values; }
        }

        public IRepository Clone()
        {
            // The cast requires Serialization.Clone to return a Repository.
            return (Repository)Serialization.Clone(this);
        }
    }
}
