/*
 * Provides a dictionary that holds keys and values of reference type through weak references, a
 * read-only view over a collection with optional change notification, and a tree of nested
 * dictionaries. In the dictionary, each call wraps the key and value in fresh wrappers. A comparer
 * puts wrappers whose target has been collected into a shared queue, and several operations then
 * purge that queue from the inner dictionary under one lock. The read-only views read through to
 * the collection they wrap. The tree adds one child node per key through GetOrAdd, so chained
 * calls build a path of nodes.
 */
namespace Vellalor.digiTICKET.Utilities.Collections
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// Represents a dictionary that holds only weak references to its objects.
    /// </summary>
    /// <typeparam name="TKey">The type of the keys.</typeparam>
    /// <typeparam name="TValue">The type of the values.</typeparam>
    public class WeakDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        #region fields
        /// <summary>
        /// Reference types, string included, get weak wrappers and value types get strong ones, so
        /// entries keyed by or holding a value type never die.
        /// </summary>
        private static bool _WeakKey = typeof(TKey).IsClass;
        private static bool _WeakValue = typeof(TValue).IsClass;

        //-------------------------------------------------------------------------------

        private ICollection<IValue<TKey>> _DeadKeys;
        /// <summary>
        /// Maps key wrappers to value wrappers through KeyComparer, so a lookup matches on cached
        /// hash and key equality, never on the identity of the wrapper.
        /// </summary>
        private IDictionary<IValue<TKey>, IValue<TValue>> _InternalDictionary;
        /// <summary>
        /// Created on first use by Keys and Values and reused afterwards; both read the inner
        /// dictionary directly.
        /// </summary>
        private WeakKeyCollection _Keys;
        private WeakValueCollection _Values;
        /// <summary>
        /// Guards the dead-key queue. The same object is handed to KeyComparer, so queueing during
        /// lookups and purging share one lock. Monitor locks are reentrant, so comparisons that run
        /// inside RemoveDeadKeys on the same thread can take it again.
        /// </summary>
        private object _SyncRoot = new object();
        #endregion fields
        #region constructors and destructors

        //-------------------------------------------------------------------------------
        public WeakDictionary()
        {
            // The queue must exist before the comparer is built, because the comparer receives
            // this same list and appends to it whenever it meets a collected wrapper during any
            // hash lookup.
            this._DeadKeys = new List<IValue<TKey>>();
            this._InternalDictionary = new Dictionary<IValue<TKey>, IValue<TValue>>(new KeyComparer(this._DeadKeys, _SyncRoot));
        }

        #endregion constructors and destructors
        #region Internal Classes

        //-------------------------------------------------------------------------------
        private class KeyComparer : IEqualityComparer<IValue<TKey>>
        {
            /// <summary>
            /// Both fields refer to the owning dictionary's lock and queue, so queueing here is
            /// seen by Count and RemoveDeadKeys.
            /// </summary>
            private object _SyncRoot;
            private ICollection<IValue<TKey>> _DeadKeys;

            //-------------------------------------------------------------------------------
            public KeyComparer(ICollection<IValue<TKey>> deadKeys, object syncRoot)
            {
                this._DeadKeys = deadKeys;
                this._SyncRoot = syncRoot;
            }

            #region IEqualityComparer<IValue<TKey>> Members

            //-------------------------------------------------------------------------------
            public bool Equals(IValue<TKey> x, IValue<TKey> y)
            {
                // The inner dictionary calls this for candidates whose hash matches, so every
                // lookup also works as a sweep: a dead wrapper met along the way is queued, and
                // its removal is left to RemoveDeadKeys after the dictionary call returns.
                // Example: stored "abc" and a new wrapper around another "abc" instance are not
                // the same object, but their hashes match, both are alive and the strings are
                // equal, so the result is true.
                if (x == null)
                {
                    return y == null;
                }
                else
                {
                    if (!x.IsAlive)
                    {
                        bool lockTaken = false;
                        try { System.Threading.Monitor.Enter(_SyncRoot, ref lockTaken); if (!this._DeadKeys.Contains(x)) { this._DeadKeys.Add(x); } }
                        finally { if (lockTaken) System.Threading.Monitor.Exit(_SyncRoot); }
                    }

                    // y is still checked for death even when x was already found dead, so both
                    // sides of one comparison can be queued.
                    if (y == null)
                    {
                        return false;
                    }
                    else
                    {
                        if (!y.IsAlive)
                        {
                            bool lockTaken = false;
                            try { System.Threading.Monitor.Enter(_SyncRoot, ref lockTaken); if (!this._DeadKeys.Contains(y)) { this._DeadKeys.Add(y); } }
                            finally { if (lockTaken) System.Threading.Monitor.Exit(_SyncRoot); }
                        }

                        // Live keys count as equal when their cached hash codes match and the
                        // keys themselves are equal. A key that has been collected only equals its
                        // own wrapper, so its entry can still be removed through that wrapper.
                        return ReferenceEquals(x, y)
                            || (x.HashCode == y.HashCode && x.IsAlive && y.IsAlive
                                && EqualityComparer<TKey>.Default.Equals(x.Value, y.Value));
                    }
                }
            }

            //-------------------------------------------------------------------------------
            public int GetHashCode(IValue<TKey> obj)
            {
                // Uses the hash taken at wrap time, so an entry stays in its bucket after its key
                // is collected and can still be reached through its own stored wrapper.
                return obj.HashCode;
            }

            #endregion
        }

        //-------------------------------------------------------------------------------
        private interface IValue<out T>
        {
            /// <summary>
            /// Value reads the target, IsAlive tells whether it can still be read, and HashCode is
            /// fixed when the wrapper is built.
            /// </summary>
            T Value { get; }
            bool IsAlive { get; }
            int HashCode { get; }
        }

        //-------------------------------------------------------------------------------
        private class StrongValue<T> : IValue<T>
        {
            #region properties
            /// <summary>
            /// Cached hash code.
            /// </summary>
            public int HashCode { get; private set; }

            /// <summary>
            /// Strong wrappers hold the value directly, so they never report death and the comparer
            /// never queues them.
            /// </summary>
            public bool IsAlive
            {
                get
                {
                    return true;
                }
            }

            public T Value { get; private set; }
            #endregion
            #region constructors and destructors
            //-------------------------------------------------------------------------------
            public StrongValue(T value)
            {
                this.Value = value;
                // The hash is taken once here and reused by KeyComparer for every later lookup.
                this.HashCode = value.GetHashCode();
            }

            #endregion
            #region methods
            /// <summary/>
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    throw new ArgumentNullException("obj");
                }

                // Equality here compares hash codes only. This override is what List.Contains on
                // the dead-key queue uses; KeyComparer does not call it.
                return obj.GetHashCode() == this.HashCode;
            }

            //-------------------------------------------------------------------------------
            public override int GetHashCode()
            {
                return this.HashCode;
            }

            #endregion methods
        }

        //-------------------------------------------------------------------------------
        private class WeakValue<T> : IValue<T>
        {
            #region fields

            /// <summary>
            /// Captured while the target was alive, so the hash stays usable after collection.
            /// </summary>
            private readonly int _HashCode;

            /// <summary>
            /// A non-generic WeakReference; Value casts Target back to T, which gives null once the
            /// target has been collected.
            /// </summary>
            private WeakReference _Value;
            #endregion
            #region properties

            /// <summary/>
            public int HashCode
            {
                get
                {
                    return this._HashCode;
                }
            }

            public bool IsAlive
            {
                get
                {
                    return this._Value.IsAlive;
                }
            }

            public T Value
            {
                get
                {
                    return (T)this._Value.Target;
                }
            }

            #endregion
            #region constructors and destructors
            //-------------------------------------------------------------------------------
            public WeakValue(T value)
            {
                // GetHashCode is called on the value, so a null key or value of reference type
                // throws NullReferenceException and cannot be stored.
                this._Value = new WeakReference(value);
                this._HashCode = value.GetHashCode();
            }

            #endregion
            #region methods

            //-------------------------------------------------------------------------------
            /// <summary/>
            public override bool Equals(object obj)
            {
                // A wrapper always equals itself. Otherwise a collected target never equals
                // anything, and a live one equals only the very same target instance.
                return ReferenceEquals(obj, this)
                        || (obj != null 
                        && obj.GetHashCode() == this._HashCode 
                        && this._Value.IsAlive 
                        && ReferenceEquals(obj, this._Value.Target));
            }

            //-------------------------------------------------------------------------------
            public override int GetHashCode()
            {
                return this._HashCode;
            }

            #endregion
        }

        //-------------------------------------------------------------------------------
        private class WeakKeyCollection : ICollection<TKey>
        {
            #region fields

            /// <summary>
            /// The view shares the owning dictionary's inner dictionary, so it sees later changes,
            /// and it reads it without the lock and without purging.
            /// </summary>
            private IDictionary<IValue<TKey>, IValue<TValue>> _ValueDictionary;
            #endregion
            #region properties

            //-------------------------------------------------------------------------------
            public int Count
            {
                get
                {
                    // Counts every stored entry, including those whose key or value has been
                    // collected, so this can exceed the number of keys enumerated.
                    return this._ValueDictionary.Count;
                }
            }

            /// <summary>
            /// The view is read-only: Add, Clear, CopyTo and Remove all throw
            /// NotSupportedException.
            /// </summary>
            public bool IsReadOnly
            {
                get
                {
                    return true;
                }
            }
            #endregion
            #region constructors and destructors
            //-------------------------------------------------------------------------------
            public WeakKeyCollection(IDictionary<IValue<TKey>, IValue<TValue>> valueDictionary)
            {
                this._ValueDictionary = valueDictionary;
            }

            #endregion
            #region methods
            #region ICollection Members

            //-------------------------------------------------------------------------------
            public void Add(TKey item)
            {
                throw new NotSupportedException();
            }

            //-------------------------------------------------------------------------------
            public void Clear()
            {
                throw new NotSupportedException();
            }

            //-------------------------------------------------------------------------------
            public bool Contains(TKey item)
            {
                // A stored key whose object has been collected no longer matches.
                return this._ValueDictionary.ContainsKey(AsKeyValue(item));
            }

            //-------------------------------------------------------------------------------
            public void CopyTo(TKey[] array, int arrayIndex)
            {
                throw new NotSupportedException();
            }

            //-------------------------------------------------------------------------------
            public bool Remove(TKey item)
            {
                throw new NotSupportedException();
            }

            #endregion ICollection Members

            #region IEnumerable Members

            //-------------------------------------------------------------------------------
            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            //-------------------------------------------------------------------------------
            public IEnumerator<TKey> GetEnumerator()
            {
                // Dead keys are skipped but not queued, and values are not checked, so a key whose
                // value has died is still listed until the entry is purged.
                return this._ValueDictionary.Keys.Where(x => x.IsAlive).Select(x => x.Value).GetEnumerator();
            }

            #endregion IEnumerable Members
            #endregion methods
        }

        //-------------------------------------------------------------------------------
        private class WeakValueCollection : ICollection<TValue>
        {
            #region fields

            private IDictionary<IValue<TKey>, IValue<TValue>> _ValueDictionary;
            #endregion
            #region properties

            //-------------------------------------------------------------------------------
            public int Count
            {
                get
                {
                    // As in the key view, entries with a collected key or value are still counted.
                    return this._ValueDictionary.Count;
                }
            }

            public bool IsReadOnly
            {
                get
                {
                    return true;
                }
            }
            #endregion
            #region constructors and destructors
            //-------------------------------------------------------------------------------
            public WeakValueCollection(IDictionary<IValue<TKey>, IValue<TValue>> valueDictionary)
            {
                this._ValueDictionary = valueDictionary;
            }
            #endregion
            #region methods

            #region ICollection Members

            //-------------------------------------------------------------------------------
            public void Add(TValue item)
            {
                throw new NotSupportedException();
            }

            //-------------------------------------------------------------------------------
            public void Clear()
            {
                throw new NotSupportedException();
            }

            //-------------------------------------------------------------------------------
            public bool Contains(TValue item)
            {
                // Unlike the key view, membership tests are not supported for values.
                throw new NotSupportedException();
            }

            //-------------------------------------------------------------------------------
            public void CopyTo(TValue[] array, int arrayIndex)
            {
                throw new NotSupportedException();
            }

            //-------------------------------------------------------------------------------
            public bool Remove(TValue item)
            {
                throw new NotSupportedException();
            }

            #endregion ICollection Members

            #region IEnumerable Members

            //-------------------------------------------------------------------------------
            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            //-------------------------------------------------------------------------------
            public IEnumerator<TValue> GetEnumerator()
            {
                // Only the value's liveness is checked, so a value whose key has died is still
                // yielded until the entry is purged.
                return this._ValueDictionary.Values.Where(x => x.IsAlive).Select(x => x.Value).GetEnumerator();
            }

            #endregion IEnumerable Members
            #endregion methods
        }
        #endregion Internal Classes
        #region properties

        //-------------------------------------------------------------------------------
        public int Count
        {
            get
            {
                bool lockTaken = false;
                // Only wrappers already queued are subtracted. Entries whose targets died but have
                // not yet been met by a comparison still count. Example: 5 entries, 2 of them
                // queued as dead, gives 3.
                try { System.Threading.Monitor.Enter(_SyncRoot, ref lockTaken); return this._InternalDictionary.Count - this._DeadKeys.Count; }
                finally { if (lockTaken) System.Threading.Monitor.Exit(_SyncRoot); }
            }
        }

        #endregion properties
        #region methods
        #region ICollection<KeyValuePair<TKey,TValue>> Members

        //-------------------------------------------------------------------------------
        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            // Routes through Add, so a pair whose key equals a live stored key throws the same
            // ArgumentException.
            this.Add(item.Key, item.Value);
        }

        //-------------------------------------------------------------------------------
        public void Clear()
        {
            // The inner dictionary is cleared outside the lock, then the queue is emptied under
            // it, so Count does not later subtract wrappers that are no longer stored.
            this._InternalDictionary.Clear();
            lock (this._SyncRoot) { this._DeadKeys.Clear(); }
        }

        //-------------------------------------------------------------------------------
        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            // The value is compared with object.Equals after a TryGetValue read, which reports a
            // collected value as not found.
            TValue value;
            return this.TryGetValue(item.Key, out value) && Equals(value, item.Value);
        }

        //-------------------------------------------------------------------------------
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            // Arguments are checked before any entry is read. The array length is checked only
            // once the live pairs are known, against their count rather than the raw entry count.
            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            // Live pairs are gathered first, so nothing is written to the target array when it
            // turns out to be too small.
            IList<KeyValuePair<TKey, TValue>> livePairs = new List<KeyValuePair<TKey, TValue>>();

            foreach (KeyValuePair<IValue<TKey>, IValue<TValue>> entry in this._InternalDictionary)
            {
                // An entry is skipped when either its key or its value has died. It is queued
                // rather than removed here because removing from a Dictionary during its own
                // enumeration makes the enumerator throw.
                if (!entry.Key.IsAlive || !entry.Value.IsAlive)
                {
                    bool lockTaken = false;
                    try { System.Threading.Monitor.Enter(_SyncRoot, ref lockTaken); this._DeadKeys.Add(entry.Key); }
                    finally { if (lockTaken) System.Threading.Monitor.Exit(_SyncRoot); }
                }
                else
                {
                    livePairs.Add(new KeyValuePair<TKey, TValue>(entry.Key.Value, entry.Value.Value));
                }
            }

            // Example: 5 entries with 2 dead, arrayIndex 1 and array length 4 gives 3 + 1 = 4,
            // which fits into slots 1 to 3.
            if (livePairs.Count + arrayIndex > array.Length)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            foreach (KeyValuePair<TKey, TValue> livePair in livePairs)
            {
                array[arrayIndex++] = livePair;
            }

            // The purge runs only on success; if the size check throws, the entries just queued
            // stay queued until a later purge.
            this.RemoveDeadKeys();
        }

        //-------------------------------------------------------------------------------
        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes only when the stored value equals the given one. A collected value makes
            // Contains false, so nothing is removed.
            return ((ICollection<KeyValuePair<TKey, TValue>>)this).Contains(item) && this.Remove(item.Key);
        }

        //-------------------------------------------------------------------------------
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        #endregion ICollection<KeyValuePair<TKey,TValue>> Members
        #region IDictionary<TKey,TValue> Members

        //-------------------------------------------------------------------------------
        public ICollection<TKey> Keys
        {
            get
            {
                // Created on first use without the lock. The view reads the inner dictionary live,
                // so one instance serves every later call.
                if (this._Keys == null)
                {
                    this._Keys = new WeakKeyCollection(this._InternalDictionary);
                }

                return this._Keys;
            }
        }

        //-------------------------------------------------------------------------------
        public ICollection<TValue> Values
        {
            get
            {
                if (this._Values == null)
                {
                    this._Values = new WeakValueCollection(this._InternalDictionary);
                }

                return this._Values;
            }
        }

        //-------------------------------------------------------------------------------
        public TValue this[TKey key]
        {
            get
            {
                IValue<TKey> wrappedKey = AsKeyValue(key);
                // The inner indexer throws KeyNotFoundException when no live equal key is stored,
                // also when the stored key has been collected. In that case the dead wrapper met
                // during the lookup is queued but not purged before the exception.
                IValue<TValue> wrappedValue = this._InternalDictionary[wrappedKey];

                // The key is live but its value has been collected, so the entry is queued and
                // purged at once, then reported missing with InvalidOperationException instead of
                // KeyNotFoundException.
                if (!wrappedValue.IsAlive)
                {
                    this.AddToDeadKeys(wrappedKey);
                    this.RemoveDeadKeys();
                    throw new InvalidOperationException("Key not found");
                }

                return wrappedValue.Value;
            }

            set
            {
                // A new wrapper is built for each call. It replaces the value of any entry whose
                // live key is equal.
                this._InternalDictionary[AsKeyValue(key)] = AsValueValue(value);
                // Purges wrappers the comparer queued during the assignment's own lookup.
                this.RemoveDeadKeys();
            }
        }

        //-------------------------------------------------------------------------------
        public void Add(TKey key, TValue value)
        {
            // Add throws ArgumentException when an equal live key is already stored.
            this._InternalDictionary.Add(AsKeyValue(key), AsValueValue(value));
        }

        //-------------------------------------------------------------------------------
        public bool ContainsKey(TKey key)
        {
            // An entry whose value has died but is not yet purged still reports true.
            return this._InternalDictionary.ContainsKey(AsKeyValue(key));
        }

        //-------------------------------------------------------------------------------
        public bool Remove(TKey key)
        {
            // Removes through a fresh lookup wrapper; dead wrappers queued during this lookup are
            // not purged here.
            return this._InternalDictionary.Remove(AsKeyValue(key));
        }

        //-------------------------------------------------------------------------------
        public bool TryGetValue(TKey key, out TValue value)
        {
            bool found;
            IValue<TValue> wrappedValue;
            // Example: the key is still stored but its value has been collected. The lookup finds
            // the entry, the lookup wrapper is queued, value becomes default and the result is
            // false. Removing the lookup wrapper below then removes the stored entry, because the
            // comparer matches the two by hash and key equality.
            IValue<TKey> wrappedKey = AsKeyValue(key);

            if (this._InternalDictionary.TryGetValue(wrappedKey, out wrappedValue))
            {
                if (!wrappedValue.IsAlive)
                {
                    this.AddToDeadKeys(wrappedKey);
                    value = default(TValue);
                    found = false;
                }
                else
                {
                    value = wrappedValue.Value;
                    found = true;
                }
            }
            else
            {
                value = default(TValue);
                found = false;
            }

            // Runs on every path, so wrappers queued by the comparer during the lookup are purged
            // as well.
            this.RemoveDeadKeys();
            return found;
        }
        #endregion IDictionary<TKey,TValue> Members

        #region IEnumerable<KeyValuePair<TKey,TValue>> Members

        //-------------------------------------------------------------------------------
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        //-------------------------------------------------------------------------------
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            foreach (KeyValuePair<IValue<TKey>, IValue<TValue>> entry in this._InternalDictionary)
            {
                // Entries with a dead key or value are skipped without being queued.
                if (!entry.Key.IsAlive || !entry.Value.IsAlive)
                {
                    continue;
                }

                yield return new KeyValuePair<TKey, TValue>(entry.Key.Value, entry.Value.Value);
            }

            // This runs only after the caller has read to the end, and an enumeration stopped
            // early skips it. Purging after the loop leaves the inner dictionary unchanged while
            // it is being enumerated.
            this.RemoveDeadKeys();
        }

        //-------------------------------------------------------------------------------
        private void AddToDeadKeys(IValue<TKey> key)
        {
            bool lockTaken = false;
            // The duplicate check uses List.Contains, which calls the wrappers' own Equals
            // overrides and not KeyComparer.
            try { System.Threading.Monitor.Enter(_SyncRoot, ref lockTaken); if (!this._DeadKeys.Contains(key)) { this._DeadKeys.Add(key); } }
            finally { if (lockTaken) System.Threading.Monitor.Exit(_SyncRoot); }
        }

        //-------------------------------------------------------------------------------
        private void RemoveDeadKeys()
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(_SyncRoot, ref lockTaken);

                // Each queued wrapper is removed through the inner dictionary, working from a
                // copy because removal can queue more wrappers, and the queue is cleared under
                // the same lock.
                if (this._DeadKeys.Count > 0)
                {
                    // A stored wrapper always matches itself through the reference check in
                    // KeyComparer, so it is found and removed even when its key is dead.
                    this._DeadKeys.ToList().ForEach(x => this._InternalDictionary.Remove(x));
                    this._DeadKeys.Clear();
                }
            }
            finally { if (lockTaken) System.Threading.Monitor.Exit(_SyncRoot); }
        }

        //-------------------------------------------------------------------------------
        private static IValue<TKey> AsKeyValue(TKey key)
        {
            IValue<TKey> wrapper;

            // A new wrapper is built for every call, so lookups of live keys depend on hash and
            // key equality and never on the wrapper's identity.
            if (_WeakKey)
            {
                wrapper = new WeakValue<TKey>(key);
            }
            else
            {
                wrapper = new StrongValue<TKey>(key);
            }

            return wrapper;
        }

        //-------------------------------------------------------------------------------
        private static IValue<TValue> AsValueValue(TValue value)
        {
            IValue<TValue> wrapper;

            // Values of reference type are held weakly, so a value referenced only by this
            // dictionary can be collected, after which its entry reads as missing.
            if (_WeakValue)
            {
                wrapper = new WeakValue<TValue>(value);
            }
            else
            {
                wrapper = new StrongValue<TValue>(value);
            }

            return wrapper;
        }
        #endregion
        #endregion methods
    }
}

namespace Vellalor.digiTICKET.Utilities.Collections
{
  using System;
  using System.Collections.Specialized;
  using System.Collections.Generic;

  using System.Collections;

  namespace ReadOnly.Internal
  {
    /// <summary>
    /// Exposes a collection through IReadOnlyCollection without copying it, so later changes to the
    /// wrapped collection show through Count and enumeration.
    /// </summary>
    internal class AsReadOnlyCollection<T> : IReadOnlyCollection<T>
      {
        /// <summary>
        /// Stored as given with no null check, so a null collection fails only on first use.
        /// </summary>
        protected ICollection<T> Items { get; private set; }
        public AsReadOnlyCollection(ICollection<T> items)
        {
          Items = items;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
          return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
          return Items.GetEnumerator();
        }

        #region IReadOnlyList<T> Member
        public int Count { get { return Items.Count; } }
        #endregion
      }
  }
}

namespace Vellalor.digiTICKET.Utilities.Collections
{
  using System;
  using System.Collections.Specialized;
  using System.Collections.Generic;

  namespace ReadOnly.Internal
  {


    /// <summary>
    /// Adds change notification by forwarding subscriptions to the wrapped collection when it
    /// implements INotifyCollectionChanged.
    /// </summary>
    internal class AsReadOnlyCollectionNotifyCollection<T> : AsReadOnlyCollection<T>, INotifyCollectionChanged
      {
        private INotifyCollectionChanged _Notify;
        public AsReadOnlyCollectionNotifyCollection(ICollection<T> items)
          : base(items)
        {
          // Null when the wrapped collection offers no notification. Subscribing and unsubscribing
          // then do nothing.
          this._Notify = items as INotifyCollectionChanged;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
          // Handlers are attached to the wrapped collection's own event, so that collection raises
          // them directly.
          add { if (null != _Notify) _Notify.CollectionChanged += value; }
          remove { if (null != _Notify) _Notify.CollectionChanged -= value; }
        }
      }
  }
}

namespace Vellalor.digiTICKET.Utilities.Collections
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Threading;

  namespace Internal
  {


    /// <summary>
    /// A node in a tree where each node maps keys to child nodes; enumeration yields each key
    /// paired with its child.
    /// </summary>
    internal class SearchHash<TKey> : IEnumerable<KeyValuePair<TKey, SearchHash<TKey>>>
    {
      #region Fields

      private Dictionary<TKey, SearchHash<TKey>> _InternalDictionary;
      #endregion Fields

      #region Properties

      public int Count { get { return this._InternalDictionary.Count; } }

      /// <summary>
      /// True until this node gains its first child through GetOrAdd. Clear and Remove never set it
      /// back.
      /// </summary>
      public bool IsFinshed { get; private set; }

      /// <summary>
      /// Keys and Values are live views of this node's inner dictionary and change as children are
      /// added or removed.
      /// </summary>
      public ICollection<TKey> Keys
      {
        get
        {
          return this._InternalDictionary.Keys;
        }
      }

      /// <summary>
      /// Some additional arbitrary data you can store on this node.
      /// If you add this node yourself, this will return <c>null</c>
      /// </summary>
      /// <value>The tag.</value>
      public object Tag { get; internal set; }

      public ICollection<SearchHash<TKey>> Values
      {
        get { return this._InternalDictionary.Values; }
      }
      #endregion Properties

      #region Constructors and Destructors

      public SearchHash() : this(EqualityComparer<TKey>.Default)
      {
      }

      /// <summary>
      /// The comparer applies to this node only; children created by GetOrAdd use the default
      /// comparer.
      /// </summary>
      public SearchHash(IEqualityComparer<TKey> comparer)
      {
        this._InternalDictionary = new Dictionary<TKey, SearchHash<TKey>>(comparer);
        this.IsFinshed = true;
      }
      #endregion Constructors and Destructors

      #region Public Methods

      #region IEnumerable<KeyValuePair<TKey,SearchHash<TKey>>> Members

      IEnumerator IEnumerable.GetEnumerator()
      {
        return this.GetEnumerator();
      }

      public IEnumerator<KeyValuePair<TKey, SearchHash<TKey>>> GetEnumerator()
      {
        return this._InternalDictionary.GetEnumerator();
      }
      #endregion IEnumerable Members

      public void Clear()
      {
        this._InternalDictionary.Clear();
      }

      public bool ContainsKey(TKey key)
      {
        return this._InternalDictionary.ContainsKey(key);
      }

      public SearchHash<TKey> GetOrAdd(TKey key)
      {
        return this.GetOrAdd(key, null);
      }

      public SearchHash<TKey> GetOrAdd(TKey key, object tag)
      {
        SearchHash<TKey> child;

        // A null key makes the Dictionary lookup throw ArgumentNullException. Example:
        // root.GetOrAdd(a, t1), then GetOrAdd(b, t2) on that child. The root's tag is cleared and
        // it becomes unfinished. Node a gets t1, then loses it and becomes unfinished when b is
        // added. Node b keeps t2 and stays finished.
        if (!this._InternalDictionary.TryGetValue(key, out child))
        {
          // Only adding a new child changes this node: it becomes unfinished and its tag is
          // cleared. When the child already exists, it is returned unchanged and the tag argument
          // is ignored.
          this.IsFinshed = false;
          this.Tag = null;
          child = new SearchHash<TKey> { Tag = tag };
          this._InternalDictionary.Add(key, child);
        }

        return child;
      }

      public bool Remove(TKey key)
      {
        return this._InternalDictionary.Remove(key);
      }

      public bool TryGetValue(TKey key, out SearchHash<TKey> value)
      {
        return this._InternalDictionary.TryGetValue(key, out value);
      }
      #endregion Public Methods
    }
  }
}
