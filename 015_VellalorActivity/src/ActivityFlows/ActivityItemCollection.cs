/*
 * Holds items keyed by each item's Name, filled once at construction and read through a name
 * indexer, TryGetValue, Count or enumeration of the items.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.Activity.ActivityFlows
{
    public class ActivityItemCollection<T> : IEnumerable<T> where T : IActivityKey
    {
        public int Count { get { return InternalDictionary.Count; } }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown name; TryGetValue avoids that when the name
        /// may be absent.
        /// </summary>
        public T this[string name] { get { return InternalDictionary[name]; } }
        protected Dictionary<string, T> InternalDictionary { get; private set; }

        public ActivityItemCollection()
        {
            InternalDictionary = new Dictionary<string, T>();
        }

        public ActivityItemCollection(IEnumerable<T> collection)
            : this()
        {
            foreach (var item in collection)
                Add(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return (IEnumerator<T>)InternalDictionary.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool TryGetValue(string name, out T result)
        {
            return InternalDictionary.TryGetValue(name, out result);
        }

        /// <summary>
        /// Dictionary.Add throws when two items share a Name or a Name is null, so the constructor
        /// fails on such input.
        /// </summary>
        private void Add(T item)
        {
            InternalDictionary.Add(item.Name, item);
        }
    }
}
