/*
 * Presents a sequence as a read-only list that pulls items from the source only as far as callers
 * need, keeping each pulled item in a cache list. All enumerators share one source enumerator and
 * the cache. Each enumerator keeps only its own position, reads cached items first and, past the
 * end of the cache, pulls the next source item and appends it. Once the source runs out it is
 * disposed and dropped, and every later read goes straight to the cache. Every access takes the
 * same lock object, so pulling and appending happen under it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Collections.OnDemand
{
    public class OnDemandList<T> : IList<T>
    {
        /// <summary>
        /// This allows us to implement the enumerator so as we iterate through the items, we store them in the <see cref="List{T}"/>.
        /// </summary>
        private class OnDemandListEnumerator : IEnumerator<T>
        {
            /// <summary>
            /// Position in the shared cache; -1 means before the first item, matching the
            /// IEnumerator start state.
            /// </summary>
            private int _Index = -1;

            private OnDemandList<T> _Owner;

            public OnDemandListEnumerator(OnDemandList<T> owner)
            {
                _Owner = owner;
                _Index = -1;
            }

            public void Dispose()
            {
                _Owner = null;
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                bool returnValue = false;

                lock (_Owner._SyncRoot)
                {
                    // Items already pulled, by this or any other enumerator, come from the cache.
                    // For example, if one enumerator has read three items, a new one replays those
                    // three and only then pulls the fourth from the source.
                    if ((_Index + 1) < _Owner._List.Count)
                    {
                        Current = _Owner._List[++_Index];
                        returnValue = true;
                    }
                    else if (_Owner._Items != null)
                    {
                        if (_Owner._ItemsEnumerator == null)
                        {
                            _Owner._ItemsEnumerator = _Owner._Items.GetEnumerator();
                        }

                        if (_Owner._ItemsEnumerator.MoveNext())
                        {
                            _Owner._List.Add(_Owner._ItemsEnumerator.Current);
                            Current = _Owner._ItemsEnumerator.Current;
                            _Index++;
                            returnValue = true;
                        }
                        else
                        {
                            // Dropping the source here switches Count, Contains, CopyTo, the
                            // indexer and GetEnumerator over to the cache alone.
                            _Owner._ItemsEnumerator.Dispose();
                            _Owner._Items = null;
                        }
                    }
                }
                return returnValue;
            }

            public void Reset()
            {
                // Rewinds only this enumerator; the cache and the shared source position stay, so
                // a replay runs from the cache.
                _Index = -1;
            }

            public T Current { get; private set; }
        }

        /// <summary>
        /// The source sequence; it is non-null while items may still be pulled and null once the
        /// list is fully loaded.
        /// </summary>
        private IEnumerable<T> _Items;

        /// <summary>
        /// Created on the first pull and shared by all enumerators, so the source is enumerated
        /// only once.
        /// </summary>
        private IEnumerator<T> _ItemsEnumerator;

        private IList<T> _List;

        /// <summary>
        /// Syncroot is required because we are going to
        /// be updating <see cref="_List"/> concurrently and we need to ensure that we are not falling afoul of
        /// the thread synchronization bugs.
        /// </summary>
        private object _SyncRoot = new object();

        public OnDemandList(IEnumerable<T> items)
        {
            _Items = items;
            _List = new List<T>();
        }

        public int Count
        {
            get
            {
                lock (_SyncRoot)
                {
                    // we check for _Items being null so we can accurately reflect the count of the list once its fully loaded
                    if (_Items != null)
                    {
                        // While loading, a fresh enumerator walks the cache and then the rest of
                        // the source. A lock is reentrant on the same thread, so its MoveNext can
                        // take _SyncRoot again inside this block.
                        using (OnDemandListEnumerator enumerator = new OnDemandListEnumerator(this))
                        {
                            return enumerator.Count();
                        }
                    }

                    return _List.Count;
                }
            }
        }

        /// <summary>
        /// Content is fixed by the source sequence; Add, Clear, Remove, Insert, RemoveAt, IndexOf
        /// and the indexer setter all throw NotSupportedException.
        /// </summary>
        public bool IsReadOnly
        {
            get { return true; }
        }

        #region NotSupported

        public void Add(T item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Remove(T item)
        {
            throw new NotSupportedException();
        }

        public int IndexOf(T item)
        {
            throw new NotSupportedException();
        }

        public void Insert(int index, T item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        #endregion

        public bool Contains(T item)
        {
            lock (_SyncRoot)
            {
                // we check for _Items being null so we can accurately reflect the contents of the list once its fully loaded
                return _Items != null ? new OnDemandListEnumerator(this).Contains(item) : _List.Contains(item);
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (_SyncRoot)
            {
                if (_Items != null)
                {
                    using (OnDemandListEnumerator enumerator = new OnDemandListEnumerator(this))
                    {
                        enumerator.CopyTo(array, arrayIndex);
                    }
                }
                else
                {
                    _List.CopyTo(array, arrayIndex);
                }
            }
        }

        public T this[int index]
        {
            get
            {
                lock (_SyncRoot)
                {
                    // While loading, reaching position index goes through an enumerator, which
                    // pulls source items up to that position into the cache.
                    if (_Items != null)
                    {
                        using (OnDemandListEnumerator enumerator = new OnDemandListEnumerator(this))
                        {
                            return enumerator.ElementAt(index);
                        }
                    }

                    return _List[index];
                }
            }
            set { throw new NotSupportedException(); }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (_SyncRoot)
            {
                // While loading, the caller gets an OnDemandListEnumerator that keeps filling the
                // cache; once loading is done, the caller gets the cache's own enumerator.
                return _Items != null ? new OnDemandListEnumerator(this) : _List.GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
