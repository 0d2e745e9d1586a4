/*
 * Makes a tree node that is also a read-only list of its children and holds a reference to its
 * parent. It finds its siblings by looking itself up in the parent's list. Parent changes only
 * through SetParent, which is reached either from a derived class or through the explicit
 * IChildOf<T> member. Next and Previous return default(T) when there is no parent, the node is not
 * found, or it sits at that end.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees
{
    public abstract class ReadOnlyTreeNodeBase<T> : ReadOnlyTreeBase<T>, IReadOnlyTreeNode<T>, IChildOf<T>
        where T : IReadOnlyTreeNode<T>
    {
        protected ReadOnlyTreeNodeBase([NotNull] IReadOnlyList<T> items, [CanBeNull] IEqualityComparer<T> comparer)
            : base(items, comparer)
        {}

        protected ReadOnlyTreeNodeBase([NotNull] Func<IReadOnlyList<T>> getItemsMethod, [CanBeNull] IEqualityComparer<T> comparer)
            : base(getItemsMethod, comparer)
        {}

        protected ReadOnlyTreeNodeBase([NotNull] Func<T, IReadOnlyList<T>> getItemsFromThisMethod,
                                       [CanBeNull] IEqualityComparer<T> comparer)
            : base(getItemsFromThisMethod, comparer)
        {}

        /// <summary>
        /// The explicit interface member lets a parent assign itself through IChildOf&lt;T&gt;
        /// while the class's own SetParent stays protected.
        /// </summary>
        void IChildOf<T>.SetParent(T parent)
        {
            SetParent(parent);
        }

        public T Next
        {
            get
            {
                int parentIndex;
                // The cast goes through object because this cannot be converted straight to T. It
                // holds only when the node really is a T. Example: at index 2 of a parent with
                // Count 3, 2 < 2 fails, so Next is default(T).
                return (Parent != null) && ((parentIndex = Parent.IndexOf((T)(object)this)) > -1) &&
                       (parentIndex < Parent.Count - 1) ? Parent[parentIndex + 1] : default(T);
            }
        }

        public T Parent { get; private set; }

        public T Previous
        {
            get
            {
                int parentIndex;
                // Requiring index > 0 makes the first child, or a node missing from the parent,
                // yield default(T).
                return (Parent != null) && ((parentIndex = Parent.IndexOf((T)(object)this)) > 0) ? Parent[parentIndex - 1] : default(T);
            }
        }

        protected void SetParent(T parent)
        {
            Parent = parent;
        }
    }
}
