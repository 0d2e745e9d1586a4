/*
 * Abstract tree node that locates neighbouring siblings by asking its parent for its own index and
 * reading the slot before or after it. It differs from the property-notifying variant only in its
 * constraint: T has to raise collection change notifications but not property change
 * notifications. Each constructor passes its arguments straight to the base, and IChildOf's
 * SetParent is routed to the base SetParent.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees.Notify
{
    public abstract class TreeNodeNotifyBase2<T>
        : TreeNotifyBase2<T>, IChildOf<T>
            where T : class, ITreeNode<T>, INotifyCollectionChanged
    {
        // --------
        // Ctor
        // --------

        protected TreeNodeNotifyBase2()
        { }

        protected TreeNodeNotifyBase2(T parent)
            : base(parent)
        { }

        protected TreeNodeNotifyBase2(int capacity)
            : base(capacity)
        { }

        protected TreeNodeNotifyBase2(T parent, int capacity)
            : base(parent, capacity)
        { }

        protected TreeNodeNotifyBase2(int capacity, IEqualityComparer<T> comparer)
            : base(capacity, comparer)
        { }

        protected TreeNodeNotifyBase2(T parent, int capacity, IEqualityComparer<T> comparer)
            : base(parent, capacity, comparer)
        { }

        protected TreeNodeNotifyBase2(IEnumerable<T> collection)
            : base(collection)
        { }

        protected TreeNodeNotifyBase2(T parent, IEnumerable<T> collection)
            : base(parent, collection)
        { }

        protected TreeNodeNotifyBase2(IEnumerable<T> collection, IEqualityComparer<T> comparer)
            : base(collection, comparer)
        { }

        protected TreeNodeNotifyBase2(T parent, IEnumerable<T> collection, IEqualityComparer<T> comparer)
            : base(parent, collection, comparer)
        { }

        protected TreeNodeNotifyBase2(IList<T> collection)
            : base(collection)
        { }

        protected TreeNodeNotifyBase2(T parent, IList<T> collection)
            : base(parent, collection)
        { }

        protected TreeNodeNotifyBase2(IList<T> collection, IEqualityComparer<T> comparer)
            : base(collection, comparer)
        { }

        protected TreeNodeNotifyBase2(T parent, IList<T> collection, IEqualityComparer<T> comparer)
            : base(parent, collection, comparer)
        { }

        #region Interfaces

        void IChildOf<T>.SetParent(T parent)
        {
            SetParent(parent);
        }

        public virtual T Next
        {
            get
            {
                // A node with no parent, or one its parent does not contain, has index -1 and
                // returns null without touching Parent; otherwise the last position also returns
                // null. Example: four children, index 0 gives Parent[1], index 3 gives null.
                var index = Index;
                var result =
                    index > -1 && index < Parent.Count - 1
                        ? Parent[index + 1]
                        : default(T);
                return result;
            }
        }

        /// <summary>
        /// new re-declares Parent as T over the base member while reading the same value.
        /// </summary>
        public new T Parent
        {
            get
            {
                return base.Parent;
            }
        }

        public virtual T Previous
        {
            get
            {
                // Both -1 and 0 return null before Parent is used, which keeps a parentless node
                // from dereferencing null; index 1 gives Parent[0].
                var index = Index;
                var result =
                    index <= 0
                        ? default(T)
                        : Parent[index - 1];
                return result;
            }
        }

        #endregion Interfaces

        #region Helpers

        private int Index
        {
            get
            {
                // Going through object lets this be cast to the type parameter; it fails at
                // runtime if the concrete class is not T.
                var item = (T)(object)this;
                var result = object.Equals(Parent, default(T))
                    ? -1
                    : Parent.IndexOf(item);
                return result;
            }
        }

        #endregion Helpers
    }
}
