/*
 * Exposes ICollection<T> plus index-based access as public members that forward one to one to
 * protected members inherited from EnumerableBase, such as GetItemAt, AddItem and RemoveItem.
 * Subclasses change behaviour either by overriding those protected members or, for public members
 * marked virtual like Add, Insert and the indexer, at the public layer.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Collections {
    public abstract class CollectionBase<T> : EnumerableBase<T>, System.Collections.Generic.ICollection<T>, System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable {
        /// <summary>
        /// One lock object per instance, exposed to subclasses through SyncRoot; nothing in this
        /// class locks on it.
        /// </summary>
        private object _SyncRoot = new object();
        
        protected CollectionBase() {
        }
        
        protected CollectionBase(System.Collections.Generic.IEnumerable<T> collection) : 
                base(collection) {
        }
        
        protected object SyncRoot {
            get {
                return this._SyncRoot;
            }
        }
        
        public bool IsReadOnly {
            get {
                return this.CollectionIsReadOnly;
            }
        }
        
        /// <summary>
        /// Not part of ICollection&lt;T&gt;; any check of the index is left to GetItemAt and
        /// SetItemAt.
        /// </summary>
        public virtual T this[int index] {
            get {
                return this.GetItemAt(index);
            }
            set {
                this.SetItemAt(index, value);
            }
        }
        
        public virtual void Add(T item) {
            this.AddItem(item);
        }
        
        public virtual void Clear() {
            this.ClearItems();
        }
        
        /// <summary>
        /// Contains, CopyTo, Count, IndexOf and IsReadOnly are not virtual, so their behaviour can
        /// change only through the protected members they call.
        /// </summary>
        public bool Contains(T item) {
            return this.ContainsItem(item);
        }
        
        public void CopyTo(T[] array, int arrayIndex) {
            this.CopyItemsTo(array, arrayIndex);
        }
        
        public virtual bool Remove(T item) {
            return this.RemoveItem(item);
        }
        
        public int Count {
            get {
                return this.ItemCount;
            }
        }
        
        public int IndexOf(T item) {
            return this.IndexOfItem(item);
        }
        
        public virtual void Insert(int index, T item) {
            this.InsertItem(index, item);
        }
        
        public virtual void RemoveAt(int index) {
            this.RemoveItemAt(index);
        }
    }
}
