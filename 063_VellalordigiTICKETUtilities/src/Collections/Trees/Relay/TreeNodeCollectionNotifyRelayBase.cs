/*
 * Forwards change notifications from the items of a tree node collection to its own subscribers,
 * wrapped in RelayedEventArgs. Relaying is switched on lazily: the first subscriber to
 * RelayCollectionChanged or RelayPropertyChanged attaches weak handlers to every current item, and
 * the last one to leave detaches them. While relaying is on, OnItemAdded and OnItemRemoved attach
 * or detach handlers on items that come and go. Items' own relay events are passed on without
 * rewrapping, so notifications from deeper nodes bubble up through each level. The IEnumerable
 * constructors materialize the source with ToList and use the IList constructors.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using Vellalor.digiTICKET.Utilities.Collections.Trees.Notify;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees.Relay
{
    /// <summary>
    /// Represents a generic collection of items with relayed notifications.
    /// </summary>
    public abstract class TreeNodeCollectionNotifyRelayBase<T> : TreeNodeCollectionNotifyBase<T>, IRelayNotifyCollectionChanged, IRelayNotifyPropertyChanged
          where T : class, ITreeNode<T>, INotifyCollectionChanged, INotifyPropertyChanged, IRelayNotifyCollectionChanged, IRelayNotifyPropertyChanged
    {
        private const bool USE_WEAK_RELAY = true;
        /// <summary>
        /// 1 while collection changes are being relayed, 0 otherwise. It is switched only under
        /// _SyncRelayCollectionChanged and read elsewhere with CompareExchange(…, 1, 1), which
        /// reads it atomically without changing it.
        /// </summary>
        private int _IsRelayingCollectionChanged;
        /// <summary>
        /// Same flag as _IsRelayingCollectionChanged, for property changes, switched under
        /// _SyncRelayPropertyChanged.
        /// </summary>
        private int _IsRelayingPropertyChanged;
        /// <summary>
        /// Subscribers to relayed collection changes; changed only under
        /// _SyncRelayCollectionChanged.
        /// </summary>
        private EventHandler<RelayedEventArgs<NotifyCollectionChangedEventArgs>> _RelayCollectionChanged;
        private EventHandler<RelayedEventArgs<PropertyChangedEventArgs>> _RelayPropertyChanged;
        /// <summary>
        /// Separate lock objects so collection and property relay subscriptions do not block each
        /// other.
        /// </summary>
        private object _SyncRelayCollectionChanged = new object();
        private object _SyncRelayPropertyChanged = new object();

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyRelayBase()
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyRelayBase(T parent)
             : base(parent)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyRelayBase(int capacity)
             : base(capacity)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyRelayBase(T parent, int capacity)
             : base(parent, capacity)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyRelayBase(int capacity, IEqualityComparer<T> comparer)
             : base(capacity, comparer)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyRelayBase(T parent, int capacity, IEqualityComparer<T> comparer)
             : base(parent, capacity, comparer)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyRelayBase(IEnumerable<T> collection)
            : this(collection.ToList())
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyRelayBase(T parent, IEnumerable<T> collection)
            : this(parent, collection.ToList())
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyRelayBase(IEnumerable<T> collection, IEqualityComparer<T> comparer)
            : this(collection.ToList(), comparer)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyRelayBase(T parent, IEnumerable<T> collection, IEqualityComparer<T> comparer)
             : this(parent, collection.ToList(), comparer)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyRelayBase(IList<T> collection)
             : base(collection)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyRelayBase(T parent, IList<T> collection)
             : base(parent, collection)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyRelayBase(IList<T> collection, IEqualityComparer<T> comparer)
             : base(collection, comparer)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyRelayBase(T parent, IList<T> collection, IEqualityComparer<T> comparer)
             : base(parent, collection, comparer)
        {
        }
        /// <inheritdoc />
        event EventHandler<RelayedEventArgs<PropertyChangedEventArgs>> IRelayEventArgs<PropertyChangedEventArgs>.Relay
        {
            add
            {
                // The explicit property-change Relay maps to RelayPropertyChanged, while the
                // public Relay below maps to RelayCollectionChanged.
                RelayPropertyChanged += value;
            }
            remove
            {
                RelayPropertyChanged -= value;
            }
        }

        /// <inheritdoc />
        public event EventHandler<RelayedEventArgs<NotifyCollectionChangedEventArgs>> Relay
        {
            add
            {
                // Subscribing through Relay or RelayCollectionChanged shares one handler list and
                // one attachment state.
                RelayCollectionChanged += value;
            }
            remove
            {
                RelayCollectionChanged -= value;
            }
        }

        /// <inheritdoc />
        public event EventHandler<RelayedEventArgs<NotifyCollectionChangedEventArgs>> RelayCollectionChanged
        {
            add
            {
                // The lock makes the subscriber update and the attaching of item handlers one
                // step, so a concurrent remove cannot detach in between.
                lock (_SyncRelayCollectionChanged)
                {
                    _RelayCollectionChanged += value;
                    // The flag flips from 0 to 1 only for the first subscriber, so each item gets
                    // one set of handlers. With two subscribers, the first attaches handlers to
                    // every item and the second only joins the delegate list.
                    if (_RelayCollectionChanged != null && System.Threading.Interlocked.CompareExchange(ref _IsRelayingCollectionChanged, 1, 0) == 0)
                    {
                        this.ForEach(AddRelayCollectionChanged);
                    }
                }
            }
            remove
            {
                lock (_SyncRelayCollectionChanged)
                {
                    _RelayCollectionChanged -= value;
                    // Detach only when the last subscriber has left and the flag was 1; removing
                    // an unknown handler while others remain changes nothing.
                    if (_RelayCollectionChanged == null && System.Threading.Interlocked.CompareExchange(ref _IsRelayingCollectionChanged, 0, 1) == 1)
                    {
                        this.ForEach(RemoveRelayCollectionChanged);
                    }
                }
            }
        }

        /// <inheritdoc />
        public event EventHandler<RelayedEventArgs<PropertyChangedEventArgs>> RelayPropertyChanged
        {
            add
            {
                lock (_SyncRelayPropertyChanged)
                {
                    _RelayPropertyChanged += value;
                    // Same first-subscriber rule as RelayCollectionChanged, attaching property
                    // handlers to every current item.
                    if (_RelayPropertyChanged != null && System.Threading.Interlocked.CompareExchange(ref _IsRelayingPropertyChanged, 1, 0) == 0)
                    {
                        this.ForEach(AddRelayPropertyChanged);
                    }
                }
            }
            remove
            {
                lock (_SyncRelayPropertyChanged)
                {
                    _RelayPropertyChanged -= value;

                    // Same last-subscriber rule as RelayCollectionChanged, detaching property
                    // handlers from every item.
                    if (_RelayPropertyChanged == null && System.Threading.Interlocked.CompareExchange(ref _IsRelayingPropertyChanged, 0, 1) == 1)
                    {
                        this.ForEach(RemoveRelayPropertyChanged);
                    }
                }
            }
        }

        private void AddRelayCollectionChanged(T item)
        {
            // Weak subscriptions by event name, so an item's handler list does not keep this
            // collection alive. Both the item's own change event and its relay event are
            // forwarded.
            System.Windows.WeakEventManager<T, NotifyCollectionChangedEventArgs>.AddHandler(item, "CollectionChanged", OnItemCollectionChanged);
            System.Windows.WeakEventManager<T, RelayedEventArgs<NotifyCollectionChangedEventArgs>>.AddHandler(item, "RelayCollectionChanged", OnItemRelayCollectionChanged);
        }

        private void AddRelayPropertyChanged(T item)
        {
            System.Windows.WeakEventManager<T, PropertyChangedEventArgs>.AddHandler(item, "PropertyChanged", OnItemPropertyChanged);
            System.Windows.WeakEventManager<T, RelayedEventArgs<PropertyChangedEventArgs>>.AddHandler(item, "RelayPropertyChanged", OnItemRelayPropertyChanged);
        }

        /// <inheritdoc />
        protected override void OnItemAdded(T item)
        {
            // New items get handlers only while someone is subscribed, matching what the subscribe
            // accessors did for the items already present.
            if (System.Threading.Interlocked.CompareExchange(ref _IsRelayingPropertyChanged, 1, 1) == 1)
            {
                AddRelayPropertyChanged(item);
            }
            if (System.Threading.Interlocked.CompareExchange(ref _IsRelayingCollectionChanged, 1, 1) == 1)
            {
                AddRelayCollectionChanged(item);
            }
            // The base hook runs after relay handlers are attached.
            base.OnItemAdded(item);
        }

        /// <inheritdoc />
        protected virtual void OnItemCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A direct item change is wrapped with the item as sender before being relayed.
            OnRelayCollectionChanged(new RelayedEventArgs<NotifyCollectionChangedEventArgs>(sender, e));
        }

        /// <inheritdoc />
        protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnRelayPropertyChanged(new RelayedEventArgs<PropertyChangedEventArgs>(sender, e));
        }

        /// <inheritdoc />
        protected virtual void OnItemRelayCollectionChanged(object sender, RelayedEventArgs<NotifyCollectionChangedEventArgs> e)
        {
            // Args already relayed by a deeper node are passed on as they are, not wrapped again,
            // so whatever they carry about the original source is kept.
            OnRelayCollectionChanged(e);
        }

        /// <inheritdoc />
        protected virtual void OnItemRelayPropertyChanged(object sender, RelayedEventArgs<PropertyChangedEventArgs> e)
        {
            OnRelayPropertyChanged(e);
        }

        /// <inheritdoc />
        protected override void OnItemRemoved(T item)
        {
            // Detaches only while relaying is on, mirroring OnItemAdded.
            if (System.Threading.Interlocked.CompareExchange(ref _IsRelayingPropertyChanged, 1, 1) == 1)
            {
                RemoveRelayPropertyChanged(item);
            }
            if (System.Threading.Interlocked.CompareExchange(ref _IsRelayingCollectionChanged, 1, 1) == 1)
            {
                RemoveRelayCollectionChanged(item);
            }
            base.OnItemRemoved(item);
        }

        /// <inheritdoc />
        protected virtual void OnRelayCollectionChanged(RelayedEventArgs<NotifyCollectionChangedEventArgs> eventArgs)
        {
            // Same snapshot-then-invoke pattern as OnCollectionChanged.
            var eh = _RelayCollectionChanged;
            if (eh != null)
            {
                eh(this, eventArgs);
            }
        }

        /// <inheritdoc />
        protected virtual void OnRelayPropertyChanged(RelayedEventArgs<PropertyChangedEventArgs> eventArgs)
        {
            var eh = _RelayPropertyChanged;
            if (eh != null)
            {
                eh(this, eventArgs);
            }
        }

        /// <summary>
        /// Removal uses the same event names and handler methods as AddRelayCollectionChanged,
        /// which WeakEventManager needs to find the subscription.
        /// </summary>
        private void RemoveRelayCollectionChanged(T item)
        {
            System.Windows.WeakEventManager<T, NotifyCollectionChangedEventArgs>.RemoveHandler(item, "CollectionChanged", OnItemCollectionChanged);
            System.Windows.WeakEventManager<T, RelayedEventArgs<NotifyCollectionChangedEventArgs>>.RemoveHandler(item, "RelayCollectionChanged", OnItemRelayCollectionChanged);
        }

        private void RemoveRelayPropertyChanged(T item)
        {
            System.Windows.WeakEventManager<T, PropertyChangedEventArgs>.RemoveHandler(item, "PropertyChanged", OnItemPropertyChanged);
            System.Windows.WeakEventManager<T, RelayedEventArgs<PropertyChangedEventArgs>>.RemoveHandler(item, "RelayPropertyChanged", OnItemRelayPropertyChanged);
        }
    }
}
