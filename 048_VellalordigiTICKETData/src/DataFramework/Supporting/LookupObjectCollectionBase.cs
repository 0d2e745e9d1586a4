/*
 * Keeps a derived lookup collection in step with a shared IDatabaseObjectCache of TLookup items.
 * The constructor stores the cache and subscribes to its CollectionChanged event through
 * WeakEventManager, so the cache holds only a weak reference to this collection. A Reset from the
 * cache calls OnClearCollection, and any other action calls RefreshCollection. Derived classes
 * raise this collection's own CollectionChanged through OnCollectionChanged.
 */
#region Imports

using System;
using System.Collections.Specialized;
using System.Threading;
using System.Windows;

using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting {
	public abstract class LookupObjectCollectionBase<TLookup> : INotifyCollectionChanged
		where TLookup : IDataFrameworkBase {
		
		#region Events

		private NotifyCollectionChangedEventHandler collectionChanged;
		/// <summary>
		/// Occurs when the collection changes.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged {
			add {
				NotifyCollectionChangedEventHandler original;
				NotifyCollectionChangedEventHandler sum;

				// Lock-free subscribe: if another thread replaced the delegate between the read
				// and the exchange, CompareExchange returns a different value, and the combine is
				// retried against the new list.
				do {
					original = collectionChanged;
					sum = (NotifyCollectionChangedEventHandler)Delegate.Combine(original, value);
				} while(Interlocked.CompareExchange(ref collectionChanged, sum, original) != original);
			}

			remove {
				NotifyCollectionChangedEventHandler original;
				NotifyCollectionChangedEventHandler sum;

				// Same retry loop for removal; removing a handler that was never added leaves the
				// list unchanged.
				do {
					original = collectionChanged;
					sum = (NotifyCollectionChangedEventHandler)Delegate.Remove(original, value);
				} while(Interlocked.CompareExchange(ref collectionChanged, sum, original) != original);
			}
		}

		#endregion

		#region Protected Methods

		protected void OnCollectionChanged([NotNull]NotifyCollectionChangedEventArgs eventArgs) {

			// Copied to a local so that a handler removed on another thread, between the null
			// check and the call, cannot turn the invocation into a null call.
			NotifyCollectionChangedEventHandler handler = collectionChanged;

			if (handler != null) {
				handler(this, eventArgs);
			}
		}

		#endregion

		#region Constructors

		protected LookupObjectCollectionBase([NotNull]IDatabaseObjectCache<TLookup> cache) {

			if(cache == null) {
				throw new ArgumentNullException("cache");
			}

			this.DatabaseObjectCache = cache;

			// The event is attached by name, so this string must match the event declared on
			// IDatabaseObjectCache.
			WeakEventManager.AddHandler<IDatabaseObjectCache, NotifyCollectionChangedEventHandler>(
				cache,
				"CollectionChanged",
				this.OnDatabaseObjectCacheChanged);
		}

		/// <summary>
		/// Chains to the main constructor with the cache supplied by DatabaseObjectCacheProvider.
		/// </summary>
		protected LookupObjectCollectionBase()
			: this(GetDatabaseObjectCache()) {
		}

		#endregion

		#region Event Handling

		public void OnDatabaseObjectCacheChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// by using WeakEvents, sender will already be the correct value
			if(e.Action == NotifyCollectionChangedAction.Reset) {
				// clear collection if requested
				this.OnClearCollection();
			} else {
				// otherwise, just refresh the collection
				this.RefreshCollection();
			}
		}

		protected abstract void OnClearCollection();

		protected abstract void RefreshCollection();

		#endregion

		#region Protected Properties

		protected IDatabaseObjectCache<TLookup> DatabaseObjectCache { get; private set; }

		#endregion

		#region Protected Static Methods

		/// <summary>
		/// returns proper/corresponding IDatabaseObjectCache&lt;TLookup&gt; from its provider
		/// </summary>
		protected static IDatabaseObjectCache<TLookup> GetDatabaseObjectCache() {
			return new DatabaseObjectCacheProvider<TLookup>().GetItem();
		}

		protected static IDatabaseObjectCache<TKey, TLookup> GetDatabaseObjectCache<TKey>() {
			return new DatabaseObjectCacheProvider<TKey, TLookup>().GetItem();
		}

		#endregion
	}
}
