using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Vellalor.digiTICKET.Utilities.Caching;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Utilities.Caching
{
	/// <summary>
	/// Represents a collection of expirable values.
	/// </summary>
	/// <typeparam name="TValue">The type of value to cache.</typeparam>
	public class ExpiringValueCache<TKey, TValue> : Disposable, IValueCache<TKey, TValue>
	{
		/// <summary>
		/// Represents the value and associated metadata for the <see cref="ExpiringValueCache{TKey,TValue}"/> collection type.
		/// </summary>
		private class ValueCacheEntry
		{
			/// <summary>
			/// Holds the underlying instance of the value.
			/// </summary>
			private TValue _Value;
			

			/// <summary>
			/// Indicates whether the value has been accessed since the last activity-check.
			/// </summary>
			public bool HasActivity { get; set; }


			/// <summary>
			/// Gets the value and sets <see cref="HasActivity"/> to a true value.
			/// Set <see cref="HasActivity"/> to a false value to allow for inactivity checking.
			/// </summary>
			public TValue Value
			{
				get
				{
					// Every read through this property marks the entry as recently used, so it
					// survives the next sweep by the activity timer.
					HasActivity = true;
					return _Value;
				}
			}


			/// <summary>
			/// Initializes <see cref="ValueCacheEntry"/> with the specified <paramref name="value"/>.
			/// </summary>
			/// <param name="value">The value to use as a caching candidate.</param>
			public ValueCacheEntry(TValue value)
			{
				_Value = value;
			}
		}

		/// <summary>
		/// Represents the method that will handle the <see cref="CollectionChanged"/> event.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged;
		

		/// <summary>
		/// Holds the timer for controlling value activity analysis.
		/// </summary>
		private SafeTimer _ActivityTimer;

		/// <summary>
		/// Holds the inactivity timeout for the collection.
		/// </summary>
		private readonly TimeSpan _InactiveTimeout;

		/// <summary>
		/// Provides storage for values delegated to this collection.
		/// </summary>
		private IDictionary<TKey, ValueCacheEntry> _InternalDictionary;

		/// <summary>
		/// Indicates whether the internal timer is active.
		/// </summary>
		private bool _TimerIsRunning;

		/// <summary>
		/// Indicates whether the type of value is disposable.
		/// </summary>
		private static bool _ValueIsDisposable = typeof(IDisposable).IsAssignableFrom(typeof(TValue));

		/// <summary>
		/// Initializes <see cref="ExpiringValueCache{TKey,TValue}"/> with the specified <paramref name="inactiveTimeout"/> value.
		/// </summary>
		/// <param name="inactiveTimeout">The time span where a value is considered inactive if not accessed within the specified time frame.</param>
		public ExpiringValueCache(TimeSpan inactiveTimeout) : this(inactiveTimeout, EqualityComparer<TKey>.Default)
		{			
		}

		/// <summary>
		/// Initializes <see cref="ExpiringValueCache{TKey,TValue}"/> with the specified <paramref name="inactiveTimeout"/> value
		/// and the specified <paramref name="comparer"/> of key values.
		/// </summary>
		/// <param name="inactiveTimeout">The time span where a value is considered inactive if not accessed within the specified time frame.</param>
		/// <param name="comparer">The implementation of equality comparison operations to be used for key values.</param>
		public ExpiringValueCache(TimeSpan inactiveTimeout, IEqualityComparer<TKey> comparer)
		{
			_InactiveTimeout = inactiveTimeout;
			_InternalDictionary = new Dictionary<TKey, ValueCacheEntry>(comparer);
			// The timer is created idle here; it only starts once the first entry is added, so an
			// empty cache does no periodic work.
			_ActivityTimer = new SafeTimer(OnActivityTimerAlert, null);
		}

		/// <summary>
		/// Get the number of items stored in the cache.
		/// </summary>
		public int Count
		{
			get { return _InternalDictionary.Count; }
		}


		/// <summary>
		/// Adds a new value associated with the specified key to the cache if the key does not already exist in the cache.
		/// </summary>
		/// <param name="key">The key to look for or to be added to the cache.</param>
		/// <param name="value">The value to be added.</param>
		public void Add(TKey key, TValue value)
		{
			lock (_SyncRoot)
			{
				AddImp(key, value);
			}
		}
        /// <summary>
        /// All public members take this lock, and the timer callback takes it too, so sweeps never
        /// run while a caller is reading or changing the dictionary.
        /// </summary>
        private object _SyncRoot = new object();

		/// <summary>
		/// Gets a value indicating whether the cache contains the specified key.
		/// </summary>
		/// <param name="key">The key to check for existence in the cache.</param>
		/// <returns>True if the specified key exists; otherwise false.</returns>
		public bool ContainsKey(TKey key)
		{
			// Only this method rejects a null key up front; the other members pass a null key
			// straight to the dictionary.
			if ((key == null))
			{
				throw (new ArgumentNullException("key"));
			}
			lock (_SyncRoot)
			{
				return _InternalDictionary.ContainsKey(key);
			}
		}

		/// <summary>
		/// Gets the value associated with the specified key, if it exists. If it does not exist, it will be added to
		/// the collection using the specified <paramref name="createValueDelegate"/>.
		/// </summary>
		/// <param name="key">The key to locate or add.</param>
		/// <param name="createValueDelegate">The function delegate for creating the value if the key does not already exist.</param>
		/// <returns>The value associated with the specified key.</returns>
		public TValue GetOrAdd(TKey key, Func<TKey, TValue> createValueDelegate)
		{
			if ((createValueDelegate == null))
			{
				throw (new ArgumentNullException("createValueDelegate"));
			}
			TValue item;
			ValueCacheEntry cacheEntry;
			lock (_SyncRoot)
			{
				if (_InternalDictionary.TryGetValue(key, out cacheEntry))
				{
					// Redundant with the Value getter below, which also sets the flag; either one
					// keeps the entry alive for one more timer period.
					cacheEntry.HasActivity = true;
					item = cacheEntry.Value;
				}
				else
				{
					// The factory runs while the lock is held, so a slow delegate blocks every
					// other caller and also holds up the expiry sweep. If it throws, nothing is
					// added.
					item = createValueDelegate(key);
					AddImp(key, item);
				}
			}
			return item;
		}

		/// <summary>
		/// Gets the value associated with the specified key, if it exists. If it does not exist, it will be added to use the
		/// specified default value.
		/// </summary>
		/// <param name="key">The key to locate or add.</param>
		/// <param name="value">The default value to use when no value is associated with the key.</param>
		/// <returns>The value associated with the specified key.</returns>
		public TValue GetOrAdd(TKey key, TValue value)
		{
			TValue item;
			ValueCacheEntry cacheEntry;
			lock (_SyncRoot)
			{
				if (_InternalDictionary.TryGetValue(key, out cacheEntry))
				{
					cacheEntry.HasActivity = true;
					item = cacheEntry.Value;
				}
				else
				{
					item = value;
					// The supplied value is stored only when the key is missing; an existing entry
					// is returned unchanged and the argument is ignored.
					AddImp(key, value);
				}
			}
			return item;
		}

		/// <summary>
		/// Removes the value with the specifed key, if is exists in the cache.
		/// </summary>
		/// <param name="key">The key of the element to remove.</param>
		/// <returns>true if the element was successfully removed; otherwise, false. </returns>
		public bool Remove(TKey key)
		{
			bool value;
			lock (_SyncRoot)
			{
				value = RemoveImpl(key);
			}
			return value;
		}

		/// <summary>
		/// Gets the value associated with the specified key.
		/// </summary>
		/// <param name="key">The key of the value to get.</param>
		/// <param name="result">When this method returns, contains the value associated with the specified key, if the key is found;
		/// otherwise, the default value for the type of the result parameter. This parameter is passed uninitialized.</param>
		/// <returns>True if the cache contains an value for the specified key; otherwise false.</returns>
		public bool TryGetValue(TKey key, out TValue result)
		{
			bool value;
			lock (_SyncRoot)
			{
				value = TryGetValueImp(key, out result);
			}
			return value;
		}

		/// <summary>
		/// Removes and returns the value having the specified key.
		/// </summary>
		/// <param name="key">The key of the element to remove and return.</param>
		/// <param name="result">The primary value found with the specified key in the cache. Returns the default value of the TValue type
		/// if the key does not exist in the cache.</param>
		/// <returns>true if the element was successfully removed; otherwise, false. </returns>
		public bool TryRemove(TKey key, out TValue result)
		{
			bool value;
			lock (_SyncRoot)
			{
				value = TryRemoveImpl(key, out result);
			}
			return value;
		}

		/// <summary>
		/// Handles the add implementation for <see cref="Add"/> and <see cref="GetOrAdd(TKey,TValue)"/>.
		/// </summary>
		/// <param name="key">The key to look for or to be added to the cache.</param>
		/// <param name="value">The value to be added.</param>
		private void AddImp(TKey key, TValue value)
		{
			ValueCacheEntry cacheEntry = new ValueCacheEntry(value);
			// Dictionary.Add throws on a duplicate key, so a plain Add of an existing key fails
			// instead of replacing the value.
			_InternalDictionary.Add(key, cacheEntry);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value));
		}

        private void OnActivityTimerAlert(object state)
		{
			RemoveInactive();
		}

		/// <summary>
		/// Handles the core functionality associated with emmitting the <see cref="CollectionChanged"/> event.
		/// </summary>
		/// <param name="eventArgs">The collection changed event arguments.</param>
		private void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
		{
			// The switch runs before the handlers are raised; it keeps the timer running exactly
			// while at least one entry exists.
			switch (eventArgs.Action)
			{
				case NotifyCollectionChangedAction.Add:
				{
                    if (!_TimerIsRunning)
                    {
                        // The sweep interval equals the timeout, so an entry lasts between one and
                        // two timeouts after its last access. For example, with 10 minutes, an
                        // entry read just after a sweep is removed 20 minutes later at most.
                        _ActivityTimer.StartRecurring(_InactiveTimeout);
                        _TimerIsRunning = true;
                    }
					break;
				}
				case NotifyCollectionChangedAction.Remove:
				{
					// The timer stops only when the dictionary is empty, so removing one of
					// several entries keeps the sweeps running.
					if (_TimerIsRunning && (_InternalDictionary.Count == 0))
					{
                        _ActivityTimer.Stop();
						_TimerIsRunning = false;
					}
					break;
				}
				case NotifyCollectionChangedAction.Replace:
				case NotifyCollectionChangedAction.Move:
				case NotifyCollectionChangedAction.Reset:
				{
					// Only Add and Remove are raised by this class; any other action is rejected
					// here.
					throw (new NotSupportedException());
				}
				default:
				{
					throw (new ArgumentOutOfRangeException("eventArgs",
						String.Format(System.Globalization.CultureInfo.InvariantCulture,
							"Invalid action '{0}'",
							eventArgs.Action)));
				}
			}
			NotifyCollectionChangedEventHandler handler = CollectionChanged;
			if ((handler != null))
			{
				handler(this, eventArgs);
			}
		}

		/// <summary>
		/// Handles <see cref="Remove"/> and <see cref="TryRemove"/> implementation.
		/// </summary>
		/// <param name="key">The key of the element to remove.</param>
		/// <returns>true if the element was successfully removed; otherwise, false. </returns>
		private bool RemoveImpl(TKey key)
		{
			bool result = false;
			if (_InternalDictionary.Remove(key))
			{
				result = true;
				// Subscribers get a placeholder object rather than the removed value for this
				// path.
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new Object()));
			}
			return result;
		}

		/// <summary>
		/// Removes any inactive values from the collection.
		/// </summary>
		private void RemoveInactive()
		{
			// The inactive keys are collected first and removed afterwards, because removing
			// entries while enumerating the dictionary would invalidate the enumerator.
			List<TKey> keysToRemove = new List<TKey>();
			List<TValue> inactiveValues = new List<TValue>();
			lock (_SyncRoot)
			{
				foreach (KeyValuePair<TKey, ValueCacheEntry> keyValuePair in _InternalDictionary)
				{
					// An entry is removed when it was not read since the last sweep. Entries that
					// were read have their flag cleared, so they must be read again before the
					// next tick.
					if (!keyValuePair.Value.HasActivity)
					{
						keysToRemove.Add(keyValuePair.Key);
						// This read goes through Value and sets HasActivity again, but the entry
						// is removed right after, so the flag no longer matters.
						inactiveValues.Add(keyValuePair.Value.Value);
					}
					else
					{
						keyValuePair.Value.HasActivity = false;
					}
				}
				foreach (TKey key in keysToRemove)
				{
					_InternalDictionary.Remove(key);
				}
				// This runs on every sweep, including one that removes nothing, so an empty cache
				// stops the timer on the next tick.
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, inactiveValues));
                // The values are disposed only after they leave the dictionary and after the
                // handlers are notified, so handlers still see live objects.
                if (_ValueIsDisposable)
                {
                    // dispose inactive items
                    inactiveValues.ForEach(x => Disposable.TryDispose(x));
                }
			}
		}

		/// <summary>
		/// Handles the TryGetValue method.
		/// </summary>
		/// <param name="key">The key of the value to get.</param>
		/// <param name="result">When this method returns, contains the value associated with the specified key, if the key is found;
		/// otherwise, the default value for the type of the result parameter. This parameter is passed uninitialized.</param>
		/// <returns>True if the cache contains an value for the specified key; otherwise false.</returns>
		private bool TryGetValueImp(TKey key, out TValue result)
		{
			bool value;
			ValueCacheEntry cacheEntry;
			lock (_SyncRoot)
			{
				if (_InternalDictionary.TryGetValue(key, out cacheEntry))
				{
					result = cacheEntry.Value;
					value = true;
				}
				else
				{
					result = default(TValue);
					value = false;
				}
			}
			return value;
		}

		/// <summary>
		/// Method handler for TryRemove.
		/// </summary>
		/// <param name="key">The key of the element to remove and return.</param>
		/// <param name="value">When this method returns, contains the primary value for the specified key</param>
		/// <returns>true if the element was successfully removed; otherwise, false. </returns>
		private bool TryRemoveImpl(TKey key, out TValue value)
		{
			bool result;
			ValueCacheEntry cacheEntry;
			// The lookup comes before the removal because the value has to be read while the entry
			// still exists.
			if (_InternalDictionary.TryGetValue(key, out cacheEntry) && _InternalDictionary.Remove(key))
			{
				value = cacheEntry.Value;
				result = true;
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, value));
			}
			else
			{
				value = default(TValue);
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Handles the <see cref="Disposable.Dispose(Boolean)"/> method.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; otherwise if false, releases only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_InternalDictionary != null)
				{
					lock (_SyncRoot)
					{
						while (_InternalDictionary.Count > 0)
						{
							// Each removal goes through Remove, so the last one stops the timer.
							// Values removed this way are not disposed, unlike values removed by a
							// sweep.
							Remove(_InternalDictionary.First().Key);
						}
						if (_ActivityTimer != null)
						{
							_ActivityTimer.Dispose();
							_ActivityTimer = null;
						}
						// After disposal this field is null, so any later call on the cache fails
						// with a NullReferenceException.
						_InternalDictionary = null;
					}
				}
			}
			base.Dispose(disposing);
		}
    }
}
