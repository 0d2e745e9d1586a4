/*
 * Stores integer ids grouped under keys and tracks the latest modification date seen. It comes in
 * a generic form keyed by TKey and a non-generic form keyed by object with an untyped comparer.
 * Both implement IGroupedIdCollection, whose object-keyed members forward to the grouped
 * collection's Add and AddRange. Overloads that take a date raise LastModified only when that date
 * is later than the current one. The dateless overloads leave it unchanged, and SetLastModified
 * overwrites it directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Modules.Utils.Evaluations.DistinctValues
{
    public class GroupedIdCollection<TKey> : GroupedCollection<TKey, int>, IGroupedIdCollection
    {
        #region Properties

        public DateTime LastModified { get; private set; }

        #endregion Properties

        #region Constructors

        public GroupedIdCollection(IComparer<TKey> comparer) : base(comparer) { }

        #endregion Constructors
        #region Methods

        void IGroupedIdCollection.Add(object key, int id, DateTime modifiedDate)
        {
            // The object key is cast to TKey, so a key of another type throws
            // InvalidCastException.
            Add((TKey)key, id);
            // Keeps the maximum: LastModified starts at DateTime.MinValue, so the first dated call
            // sets it, and a later call with an earlier date leaves it as is.
            LastModified = modifiedDate > LastModified ? modifiedDate : LastModified;
        }

        public void AddRange(object key, IEnumerable<int> ids, DateTime modifiedDate)
        {
            AddRange((TKey)key, ids);
            LastModified = modifiedDate > LastModified ? modifiedDate : LastModified;
        }

        void IGroupedIdCollection.Add(object key, int id)
        {
            Add((TKey)key, id);
        }

        void IGroupedIdCollection.AddRange(object key, IEnumerable<int> ids)
        {
            AddRange((TKey)key, ids);
        }

        public void SetLastModified(DateTime value)
        {
            // Unlike the dated adds, this can move LastModified backwards.
            LastModified = value;
        }

        /// <summary>
        /// Add an id.
        /// </summary>
        public void Add(TKey key, int id, DateTime modifiedDate)
        {
            Add(key, id);
            LastModified = modifiedDate > LastModified ? modifiedDate : LastModified;
        }

        /// <summary>
        /// Add a range of ids.
        /// </summary>
        public void Add(TKey key, IEnumerable<int> ids)
        {
            // Adds each id one at a time through the single-id Add, and does not touch
            // LastModified.
            foreach (int id in ids)
                Add(key, id);
        }

        #endregion Methods
    }

    public class GroupedIdCollection : GroupedCollection<object, int>, IGroupedIdCollection
    {
        #region Properties

        public IComparer Comparer { get; private set; }

        public DateTime LastModified { get; private set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The untyped comparer is wrapped with MakeGeneric for the base collection, and the
        /// original is kept in Comparer.
        /// </summary>
        public GroupedIdCollection(IComparer comparer) : base(comparer.MakeGeneric<object>()) { Comparer = comparer; }

        #endregion Constructors

        #region Methods

        void IGroupedIdCollection.Add(object key, int id, DateTime modifiedDate)
        {
            Add(key, id);
            LastModified = modifiedDate > LastModified ? modifiedDate : LastModified;
        }

        public void AddRange(object key, IEnumerable<int> ids, DateTime modifiedDate)
        {
            AddRange(key, ids);
            LastModified = modifiedDate > LastModified ? modifiedDate : LastModified;
        }

        void IGroupedIdCollection.Add(object key, int id)
        {
            Add(key, id);
        }

        void IGroupedIdCollection.AddRange(object key, IEnumerable<int> ids)
        {
            AddRange(key, ids);
        }

        public void SetLastModified(DateTime value)
        {
            LastModified = value;
        }

        /// <summary>
        /// Add an id.
        /// </summary>
        public void Add(object key, int id, DateTime modifiedDate)
        {
            Add(key, id);
            LastModified = modifiedDate > LastModified ? modifiedDate : LastModified;
        }

        /// <summary>
        /// Add a range of ids.
        /// </summary>
        public void Add(object key, IEnumerable<int> ids)
        {
            foreach (int id in ids)
                Add(key, id);
        }

        #endregion Methods
    }
}
