/*
 * Abstract tree node that finds its siblings through its parent's list: its position is the
 * parent's IndexOf of the node itself, and Next and Previous step one place either side of it. The
 * explicit IChildOf SetParent forwards to the base class's SetParent, and the constructors pass
 * parent, capacity, comparer and initial items to the base unchanged. T must raise both collection
 * and property change notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees.Notify
{
    public abstract class TreeNodeNotifyBase<T>
        : TreeNotifyBase<T>, IChildOf<T>
            where T : class, ITreeNode<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        // --------
        // Ctor
        // --------

        protected TreeNodeNotifyBase()
        { }

        protected TreeNodeNotifyBase(T parent)
            : base(parent)
        { }

        protected TreeNodeNotifyBase(int capacity)
            : base(capacity)
        { }

        protected TreeNodeNotifyBase(T parent, int capacity)
            : base(parent, capacity)
        { }

        protected TreeNodeNotifyBase(int capacity, IEqualityComparer<T> comparer)
            : base(capacity, comparer)
        { }

        protected TreeNodeNotifyBase(T parent, int capacity, IEqualityComparer<T> comparer)
            : base(parent, capacity, comparer)
        { }

        protected TreeNodeNotifyBase(IEnumerable<T> collection)
            : base(collection)
        { }

        protected TreeNodeNotifyBase(T parent, IEnumerable<T> collection)
            : base(parent, collection)
        { }

        protected TreeNodeNotifyBase(IEnumerable<T> collection, IEqualityComparer<T> comparer)
            : base(collection, comparer)
        { }

        protected TreeNodeNotifyBase(T parent, IEnumerable<T> collection, IEqualityComparer<T> comparer)
            : base(parent, collection, comparer)
        { }

        protected TreeNodeNotifyBase(IList<T> collection)
            : base(collection)
        { }

        protected TreeNodeNotifyBase(T parent, IList<T> collection)
            : base(parent, collection)
        { }

        protected TreeNodeNotifyBase(IList<T> collection, IEqualityComparer<T> comparer)
            : base(collection, comparer)
        { }

        protected TreeNodeNotifyBase(T parent, IList<T> collection, IEqualityComparer<T> comparer)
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
                // Index is -1 when there is no parent or the parent does not hold this node, and
                // the first test then short-circuits so Parent.Count is not read on a null parent.
                // With three siblings, index 1 yields Parent[2] and index 2 yields null.
                var index = Index;
                var result =
                    index > -1 && index < Parent.Count - 1
                        ? Parent[index + 1]
                        : default(T);
                return result;
            }
        }

        /// <summary>
        /// Hides the base Parent with new and returns that same value, so callers see it typed as
        /// T.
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
                // index <= 0 covers the missing case (-1) and the first child, so Parent is only
                // indexed at 1 or above; index 2 yields Parent[1].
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
                // The double cast compiles for any T but throws InvalidCastException unless the
                // derived class is itself T.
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
