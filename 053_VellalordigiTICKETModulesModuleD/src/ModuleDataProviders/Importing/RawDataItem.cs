using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing
{
    /// <summary>
    /// A raw entry that is also a mutable collection of child entries, so entries can nest into a
    /// tree. Equality is reference equality, since Equals is not overridden.
    /// </summary>
    public sealed class RawDataItem : ICollection<RawDataItem>
    {
        private ICollection<RawDataItem> _InternalCollection;

        public object Key { get; private set; }
        public byte[] Value { get; private set; }

        public RawDataItem(object key, byte[] value)
        {
            Key = key;
            // The array is stored as given, not copied, so later changes by the caller show
            // through Value.
            Value = value;
            // Backed by a List, so children keep insertion order, duplicates and null are
            // accepted, and Contains and Remove match by reference.
            _InternalCollection = new List<RawDataItem>();
        }

        #region ICollection<RawDataItem> Members

        /// <summary>
        /// Returns the count of RawDataItems in the internal collection
        /// </summary>
        public int Count
        {
            get { return _InternalCollection.Count; }
        }

        /// <summary>
        /// Returns whether this internal collection object can be modified or not.  This will always return false as the internal collection object can be modified
        /// </summary>
        public bool IsReadOnly
        {
            // Always false because callers are allowed to add and remove children.
            get { return false; }
        }

        /// <summary>
        /// Adds a RawDataItem to the internal collection object
        /// </summary>
        /// <param name="item">Item to add to the collection</param>
        public void Add(RawDataItem item)
        {
            _InternalCollection.Add(item);
        }

        /// <summary>
        /// Clears the internal collection object of RawDataItems
        /// </summary>
        public void Clear()
        {
            _InternalCollection.Clear();
        }

        /// <summary>
        /// Returns whether an item exists within the internal collection
        /// </summary>
        /// <param name="item">Item to search for</param>
        /// <returns>Boolean value indicating whether the item exists within the collection or not</returns>
        public bool Contains(RawDataItem item)
        {
            return _InternalCollection.Contains(item);
        }

        public void CopyTo(RawDataItem[] array, int arrayIndex)
        {
            _InternalCollection.CopyTo(array, arrayIndex);
        }

        public bool Remove(RawDataItem item)
        {
            // Removes only the first matching child and returns false when none matches.
            return _InternalCollection.Remove(item);
        }

        #endregion

        #region IEnumerable<RawDataItem> Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<RawDataItem> GetEnumerator()
        {
            // Changing the children while enumerating makes the List enumerator throw on the next
            // MoveNext.
            return _InternalCollection.GetEnumerator();
        }

        #endregion
    }
}
