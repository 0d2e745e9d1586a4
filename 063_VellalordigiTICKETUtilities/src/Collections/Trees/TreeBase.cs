/*
 * Declares an abstract tree root over TreeNodeCollectionBase<T> for reference-type nodes
 * implementing ITreeNode<T>, without the change-notification requirement that TreeNotifyBase
 * imposes. Each constructor forwards its arguments unchanged to the same-shaped base constructor,
 * so all behaviour and state live in the base.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Vellalor.digiTICKET.Utilities.Json;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees
{
    /// <summary>
    /// Tree Root.
    /// </summary>
    [Serializable]
    public abstract class TreeBase<T> : TreeNodeCollectionBase<T>, ITree<T>
        where T : class, ITreeNode<T>
    {
        #region Constructors

        /// <summary>
        /// The parameterless and parent-only forms supply no capacity, comparer or seed items,
        /// leaving those to the base.
        /// </summary>
        protected TreeBase() { }
        protected TreeBase(T parent) : base(parent) { }

        protected TreeBase(int capacity) : base(capacity) { }
        protected TreeBase(T parent, int capacity) : base(parent, capacity) { }
        protected TreeBase(int capacity, IEqualityComparer<T> comparer) : base(capacity, comparer) { }
        protected TreeBase(T parent, int capacity, IEqualityComparer<T> comparer) : base(parent, capacity, comparer) { }

        protected TreeBase(IEnumerable<T> collection) : base(collection) { }
        protected TreeBase(T parent, IEnumerable<T> collection) : base(parent, collection) { }
        protected TreeBase(IEnumerable<T> collection, IEqualityComparer<T> comparer) : base(collection, comparer) { }
        protected TreeBase(T parent, IEnumerable<T> collection, IEqualityComparer<T> comparer) : base(parent, collection, comparer) { }

        /// <summary>
        /// Because both IEnumerable&lt;T&gt; and IList&lt;T&gt; overloads exist, a List&lt;T&gt; or
        /// array argument resolves to this one as the more specific match.
        /// </summary>
        protected TreeBase(IList<T> collection) : base(collection) { }
        protected TreeBase(T parent, IList<T> collection) : base(parent, collection) { }
        protected TreeBase(IList<T> collection, IEqualityComparer<T> comparer) : base(collection, comparer) { }
        protected TreeBase(T parent, IList<T> collection, IEqualityComparer<T> comparer) : base(parent, collection, comparer) { }

        #endregion
    }
}
