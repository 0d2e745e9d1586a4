using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Channels;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees.Relay
{
    /// <summary>Provides a base implementation of a predefined, relay-based <see cref="ITreeNode{T}"/>.</summary>
    /// <typeparam name="T">The type of <see cref="ITreeNode{T}"/>.</typeparam>
    public abstract class TreeNodeNotifyRelayBase<T> : TreeNotifyRelayBase<T>, IChildOf<T> where T : class, ITreeNode<T>, INotifyCollectionChanged, INotifyPropertyChanged, IRelayNotifyCollectionChanged, IRelayNotifyPropertyChanged
    {
        /// <summary>
        /// Returns -1 when the node has no parent; the node is found by IndexOf, so it uses the
        /// parent's equality comparison.
        /// </summary>
        private int Index
        {
            get
            {
                var node = (T) (object) this;
                var parent = Parent;
                // Equals(parent, null) avoids any == operator that T may define.
                return Equals(parent, null) ? -1 : Parent.IndexOf(node);
            }
        }

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="TreeNodeNotifyRelayBase{T}"/> class.</summary>
        protected TreeNodeNotifyRelayBase()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="TreeNodeNotifyRelayBase{T}"/> class.</summary>
        /// <param name="parent">The parent node of this <see cref="ITreeNode{T}"/>.</param>
        protected TreeNodeNotifyRelayBase(T parent) : base(parent)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="TreeNodeNotifyRelayBase{T}"/> class, with the specified initial <paramref name="capacity"/> and default <see cref="EqualityComparer{T}"/>.</summary>
        /// <param name="capacity">The initial number of elements that to allocate.</param>
        protected TreeNodeNotifyRelayBase(int capacity) : base(capacity)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="TreeNodeNotifyRelayBase{T}"/> class, with the specified <paramref name="parent"/> and initial <paramref name="capacity"/> and <paramref name="comparer"/>.</summary>
        /// <param name="parent">The parent node of this <see cref="ITreeNode{T}"/>.</param>
        /// <param name="capacity">The initial number of elements that to allocate.</param>
        protected TreeNodeNotifyRelayBase(T parent, int capacity) : base(parent, capacity)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="TreeNodeNotifyRelayBase{T}"/> class, with the specified initial <paramref name="capacity"/> and default <see cref="EqualityComparer{T}"/>.</summary>
        /// <param name="capacity">The initial number of elements that to allocate.</param>
        /// <param name="comparer">The <see cref="IEqualityComparer{T}"/> to use to check for equality between an unspecified number of <typeparamref name="T">items</typeparamref>.</param>
        protected TreeNodeNotifyRelayBase(int capacity, IEqualityComparer<T> comparer) : base(capacity, comparer)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="TreeNodeNotifyRelayBase{T}"/> class, with the specified <paramref name="parent"/> and initial <paramref name="capacity"/> and <paramref name="comparer"/>./&gt; class.</summary>
        /// <param name="parent">The parent node of this <see cref="ITreeNode{T}"/>.</param>
        /// <param name="capacity">The initial number of elements that to allocate.</param>
        /// <param name="comparer">The <see cref="IEqualityComparer{T}"/> to use to check for equality between an unspecified number of <typeparamref name="T">items</typeparamref>.</param>
        protected TreeNodeNotifyRelayBase(T parent, int capacity, IEqualityComparer<T> comparer) : base(parent, capacity, comparer)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="TreeNodeNotifyRelayBase{T}"/> class, with the [bare minimum] <paramref name="collection"/>'s items and the default item <see cref="EqualityComparer{T}"/>.</summary>
        /// <param name="collection">The collection whose items to copy.</param>
        protected TreeNodeNotifyRelayBase(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="TreeNodeNotifyRelayBase{T}"/> class, with the specified <paramref name="parent"/>, <paramref name="collection"/>'s items and the default item <see cref="EqualityComparer{T}"/>.</summary>
        /// <param name="parent">The parent node of this <see cref="ITreeNode{T}"/>.</param>
        /// <param name="collection">The collection whose items to copy.</param>
        protected TreeNodeNotifyRelayBase(T parent, IEnumerable<T> collection) : base(parent, collection)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="TreeNodeNotifyRelayBase{T}"/> class, with the specified initial <paramref name="collection"/>'s items and <paramref name="comparer"/>.</summary>
        /// <param name="collection">The collection whose items to copy.</param>
        /// <param name="comparer">The <see cref="IEqualityComparer{T}"/> to use to check for equality between any of the copied items.</param>
        protected TreeNodeNotifyRelayBase(IEnumerable<T> collection, IEqualityComparer<T> comparer) : base(collection, comparer)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="TreeNodeNotifyRelayBase{T}"/> class, with the specified <paramref name="parent"/>, initial <paramref name="collection"/>'s items and <paramref name="comparer"/>.</summary>
        /// <param name="parent">The parent node of this <see cref="ITreeNode{T}"/>.</param>
        /// <param name="collection">The collection whose items to copy.</param>
        /// <param name="comparer">The <see cref="IEqualityComparer{T}"/> to use to check for equality between any of the copied items.</param>
        protected TreeNodeNotifyRelayBase(T parent, IEnumerable<T> collection, IEqualityComparer<T> comparer) : base(parent, collection, comparer)
        {
        }

        /// <summary>Initializes a new additional copy of a <see cref="TreeNodeNotifyRelayBase{T}"/> class, with the [bare minimum] <paramref name="collection"/>'s items and the default item <see cref="EqualityComparer{T}"/>.</summary>
        /// <param name="collection">The list whose items to copy.</param>
        protected TreeNodeNotifyRelayBase(IList<T> collection) : base(collection)
        {
        }

        /// <summary>Initializes a new additional copy of a <see cref="TreeNodeNotifyRelayBase{T}"/> class, with the specified <paramref name="parent"/>, initial <paramref name="collection"/>'s items and the default item <see cref="EqualityComparer{T}"/>.</summary>
        /// <param name="parent">The parent node of this <see cref="ITreeNode{T}"/>.</param>
        /// <param name="collection">The list whose items to copy.</param>
        protected TreeNodeNotifyRelayBase(T parent, IList<T> collection) : base(parent, collection)
        {
        }

        /// <summary>Initializes a new additional copy of a <see cref="TreeNodeNotifyRelayBase{T}"/> class, with the specified <paramref name="collection"/>'s items and <paramref name="comparer"/>.</summary>
        /// <param name="collection">The list whose items to copy.</param>
        /// <param name="comparer">The <see cref="IEqualityComparer{T}"/> to use to check for equality between any of the copied items.</param>
        protected TreeNodeNotifyRelayBase(IList<T> collection, IEqualityComparer<T> comparer) : base(collection, comparer)
        {
        }

        /// <summary>Initializes a new additional copy of a <see cref="TreeNodeNotifyRelayBase{T}"/> class, with the specified <paramref name="parent"/>, <paramref name="collection"/>'s items and <paramref name="comparer"/>.</summary>
        /// <param name="parent">The parent node of this <see cref="ITreeNode{T}"/>.</param>
        /// <param name="collection">The list whose items to copy.</param>
        /// <param name="comparer">The <see cref="IEqualityComparer{T}"/> to use to check for equality between any of the copied items.</param>
        protected TreeNodeNotifyRelayBase(T parent, IList<T> collection, IEqualityComparer<T> comparer) : base(parent, collection, comparer)
        {
        }

        #endregion

        /// <summary>
        /// Explicit so that setting the parent stays off the public surface of the node and goes
        /// through the base SetParent.
        /// </summary>
        void IChildOf<T>.SetParent(T parent)
        {
            SetParent(parent);
        }

        #region ITreeNode<T>

        /// <summary>When overridden in derived classes, gets the next sibling of this <see cref="ITreeNode{T}"/>.</summary>
        public virtual T Next
        {
            get
            {
                var index = Index;
                // Returns null for the last child or a node without a parent. For example, with
                // index 2 of 3 children, 2 < 2 is false, so the result is null.
                return index > -1 && index < Parent.Count - 1 ? Parent[index + 1] : default(T);
            }
        }

        /// <summary>Gets the parent <see cref="ITreeNode{T}"/>.</summary>
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Implementing ITreeNode.Parent using covariance")]
        public T Parent
        {
            get { return base.Parent; }
        }

        /// <summary>When overridden in derived classes, gets the previous sibling of this <see cref="ITreeNode{T}"/>.</summary>
        public virtual T Previous
        {
            get
            {
                var index = Index;
                // Index 0 and -1 both give null, so only an actual earlier sibling is returned.
                return index <= 0 ? default(T) : Parent[index - 1];
            }
        }

        #endregion
    }
}
