using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using Vellalor.digiTICKET.Utilities.Collections.Trees.Notify;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees.Relay
{
    /// <summary>
    /// Represents a generic tree collection of items.
    /// </summary>
    public abstract class TreeNotifyRelayBase<T> : TreeNodeCollectionNotifyRelayBase<T>, ITree<T>
          where T : class, ITreeNode<T>, INotifyCollectionChanged, INotifyPropertyChanged, IRelayNotifyCollectionChanged, IRelayNotifyPropertyChanged
    {
        /// <inheritdoc />
        protected TreeNotifyRelayBase()
        {
        }

        /// <inheritdoc />
        protected TreeNotifyRelayBase(T parent)
             : base(parent)
        {
        }

        /// <inheritdoc />
        protected TreeNotifyRelayBase(int capacity)
             : base(capacity)
        {
        }

        /// <inheritdoc />
        protected TreeNotifyRelayBase(T parent, int capacity)
             : base(parent, capacity)
        {
        }

        /// <inheritdoc />
        protected TreeNotifyRelayBase(int capacity, IEqualityComparer<T> comparer)
             : base(capacity, comparer)
        {
        }

        /// <inheritdoc />
        protected TreeNotifyRelayBase(T parent, int capacity, IEqualityComparer<T> comparer)
             : base(parent, capacity, comparer)
        {
        }

        /// <inheritdoc />
        protected TreeNotifyRelayBase(IEnumerable<T> collection)
             : base(collection)
        {
        }

        /// <inheritdoc />
        protected TreeNotifyRelayBase(T parent, IEnumerable<T> collection)
             : base(parent, collection)
        {
        }

        /// <inheritdoc />
        protected TreeNotifyRelayBase(IEnumerable<T> collection, IEqualityComparer<T> comparer)
             : base(collection, comparer)
        {
        }

        /// <inheritdoc />
        protected TreeNotifyRelayBase(T parent, IEnumerable<T> collection, IEqualityComparer<T> comparer)
             : base(parent, collection, comparer)
        {
        }

        /// <inheritdoc />
        protected TreeNotifyRelayBase(IList<T> collection)
             : base(collection)
        {
        }

        /// <inheritdoc />
        protected TreeNotifyRelayBase(T parent, IList<T> collection)
             : base(parent, collection)
        {
        }

        /// <inheritdoc />
        protected TreeNotifyRelayBase(IList<T> collection, IEqualityComparer<T> comparer)
             : base(collection, comparer)
        {
        }

        /// <inheritdoc />
        protected TreeNotifyRelayBase(T parent, IList<T> collection, IEqualityComparer<T> comparer)
             : base(parent, collection, comparer)
        {
        }
    }
}
