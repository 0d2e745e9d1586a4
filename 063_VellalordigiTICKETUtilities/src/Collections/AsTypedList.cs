/*
 * Presents a non-generic IList as an IList<T> by forwarding every member to the wrapped list and
 * casting elements to T on the way out. Writes pass items straight through, so the wrapped list
 * decides what it accepts. Reads through the indexer, CopyTo or the enumerator cast each element
 * and throw InvalidCastException when one is not a T. Enumeration goes through the nested
 * enumerator, which wraps the list's own enumerator and releases it on dispose.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Collections {
    internal class AsTypedList<T> : IList<T> {
        private readonly IList _List;

        public AsTypedList(IList list) {
            _List = list;
        }

        #region ICollection<T> Members
        public int Count {
            get { return _List.Count; }
        }

        public bool IsReadOnly {
            get { return _List.IsReadOnly; }
        }

        public void Add(T item) {
            _List.Add(item);
        }

        public void Clear() {
            _List.Clear();
        }

        public bool Contains(T item) {
            return _List.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex) {
            // Casts every element to T into a temporary List<T> and copies that, so a single non-T
            // element fails the whole copy before anything is written to array.
            _List.Cast<T>().ToList().CopyTo(array, arrayIndex);
        }

        public bool Remove(T item) {
            // IList.Remove reports nothing, so Contains is checked first to give the bool result;
            // an absent item leaves the list untouched and returns false.
            bool removed;
            if (_List.Contains(item)) {
                _List.Remove(item);
                removed = true;
            }
            else {
                removed = false;
            }

            return removed;
        }
        #endregion

        #region IEnumerable Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator() {
            return new AsTypedEnumerator(_List.GetEnumerator());
        }
        #endregion

        #region IList<T> Members
        public T this[int index] {
            get { return (T)_List[index]; }
            set { _List[index] = value; }
        }

        public int IndexOf(T item) {
            return _List.IndexOf(item);
        }

        public void Insert(int index, T item) {
            _List.Insert(index, item);
        }

        public void RemoveAt(int index) {
            _List.RemoveAt(index);
        }
        #endregion

        private class AsTypedEnumerator : Disposable, IEnumerator<T> {
            private IEnumerator _Enumerator;

            public AsTypedEnumerator(IEnumerator enumerator) {
                _Enumerator = enumerator;
            }

            #region IEnumerator Members
            object IEnumerator.Current {
                get { return _Enumerator.Current; }
            }

            public bool MoveNext() {
                return _Enumerator.MoveNext();
            }

            public void Reset() {
                _Enumerator.Reset();
            }

            public T Current {
                get { return (T)_Enumerator.Current; }
            }
            #endregion

            /// <summary>
            /// Releases the inner enumerator at most once: it is passed to TryDispose and then
            /// nulled, so a repeated Dispose skips straight to the base call.
            /// </summary>
            protected override void Dispose(bool disposing) {
                if (_Enumerator != null) {
                    TryDispose(_Enumerator);
                    _Enumerator = null;
                }

                base.Dispose(disposing);
            }
        }
    }
}
