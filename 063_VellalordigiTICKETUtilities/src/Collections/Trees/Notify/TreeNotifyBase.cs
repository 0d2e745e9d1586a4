/*
 * Declares an abstract tree root for nodes that are reference types implementing ITreeNode<T> and
 * raising both collection-change and property-change notifications. It adds no members and no
 * state. Every constructor passes its arguments unchanged to the matching
 * TreeNodeCollectionNotifyBase constructor, so storage, the parent link and notification all come
 * from that base, and ITree<T> is met by inherited members.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;


namespace Vellalor.digiTICKET.Utilities.Collections.Trees.Notify
{
    /// <summary>
    /// Tree Root.
    /// </summary>
    [Serializable]
    public abstract class TreeNotifyBase<T> : TreeNodeCollectionNotifyBase<T>, ITree<T>
        where T : class, ITreeNode<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        #region Constructors

        /// <summary>
        /// The overloads pair an optional leading parent with a capacity, a seed sequence or a seed
        /// list, each optionally followed by an equality comparer for T.
        /// </summary>
        protected TreeNotifyBase() { }
        protected TreeNotifyBase(T parent) : base(parent) { }

        protected TreeNotifyBase(Int32 capacity) : base(capacity) { }
        protected TreeNotifyBase(T parent, Int32 capacity) : base(parent, capacity) { }
        protected TreeNotifyBase(Int32 capacity, IEqualityComparer<T> comparer) : base(capacity, comparer) { }
        protected TreeNotifyBase(T parent, Int32 capacity, IEqualityComparer<T> comparer) : base(parent, capacity, comparer) { }

        protected TreeNotifyBase(IEnumerable<T> collection) : base(collection) { }
        protected TreeNotifyBase(T parent, IEnumerable<T> collection) : base(parent, collection) { }
        protected TreeNotifyBase(IEnumerable<T> collection, IEqualityComparer<T> comparer) : base(collection, comparer) { }
        protected TreeNotifyBase(T parent, IEnumerable<T> collection, IEqualityComparer<T> comparer) : base(parent, collection, comparer) { }

        /// <summary>
        /// A List&lt;T&gt; or array argument binds here rather than to the IEnumerable&lt;T&gt;
        /// overload, because IList&lt;T&gt; is the more specific parameter type.
        /// </summary>
        protected TreeNotifyBase(IList<T> collection) : base(collection) { }
        protected TreeNotifyBase(T parent, IList<T> collection) : base(parent, collection) { }
        protected TreeNotifyBase(IList<T> collection, IEqualityComparer<T> comparer) : base(collection, comparer) { }
        protected TreeNotifyBase(T parent, IList<T> collection, IEqualityComparer<T> comparer) : base(parent, collection, comparer) { }

        #endregion
    }
}
