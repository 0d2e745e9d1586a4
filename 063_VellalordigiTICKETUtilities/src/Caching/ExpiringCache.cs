/*
 * Keeps key/value pairs in a dictionary and wraps each value in an ExpiringCacheItem that carries
 * its own timeout, either DefaultTimeout or the one given to Add. The cache subscribes to every
 * item's Expired event and turns it into ItemExpired with the matching key and current value.
 * Expiry alone does not take the entry out of the dictionary here. Remove and Clear unsubscribe
 * and dispose the wrapper, and a failed Add does the same to its new wrapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Events;
namespace Vellalor.digiTICKET.Utilities.Caching
{
	public class ExpiringCache<TKey, TValue> : IDictionary<TKey, TValue>
	{
		/// <summary>
		/// Backing delegate for the explicit event accessors; OnItemExpired checks it for null so
		/// that no key lookup runs when nobody listens.
		/// </summary>
		private EventHandler<ItemEventArgs<KeyValuePair<TKey, TValue>>> _ItemExpired;
		/// <summary>
		/// Maps each key to its wrapper item, and item_Expired is attached to every wrapper held
		/// here.
		/// </summary>
		private readonly Dictionary<TKey, IExpiringCacheItem<TValue>> _InternalDictionary;
		public event EventHandler<ItemEventArgs<KeyValuePair<TKey, TValue>>> ItemExpired
		{
			add { _ItemExpired += value; }
			remove { _ItemExpired -= value; }
		}

		/// <summary>
		/// Used by the two-argument Add and by ICollection.Add; after the parameterless constructor
		/// it stays TimeSpan.Zero until it is set.
		/// </summary>
		public TimeSpan DefaultTimeout { get; set; }

		public ExpiringCache()
		{
			_InternalDictionary = new Dictionary<TKey, IExpiringCacheItem<TValue>>();
		}
		public ExpiringCache(TimeSpan defaultTimeout) : this()
		{
			DefaultTimeout = defaultTimeout;
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			// Unwraps values lazily, so changing the cache while enumerating makes the Dictionary
			// enumerator throw InvalidOperationException.
			return _InternalDictionary.Select(x => new KeyValuePair<TKey, TValue>(x.Key, x.Value.Value)).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
		{
			Add(item.Key, item.Value);
		}
		public void Clear()
		{
			// The keys are copied first because Remove changes the dictionary. Going through
			// Remove lets each wrapper be unsubscribed and disposed.
			foreach (var key in Keys.ToArray())
			{
				Remove(key);
			}
		}
		bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
		{
			// Matches on the key only; the pair's value is ignored, and Remove by pair does the
			// same.
			return ContainsKey(item.Key);
		}
		void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			throw new NotSupportedException();
		}
		bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
		{
			return Remove(item.Key);
		}
		public int Count
		{
			get { return _InternalDictionary.Count; }
		}
		bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly
		{
			get { return false; }
		}

		public bool ContainsKey(TKey key)
		{
			return _InternalDictionary.ContainsKey(key);
		}
		public void Add(TKey key, TValue value)
		{
			Add(key, value, DefaultTimeout);
		}
		public bool Remove(TKey key)
		{
			IExpiringCacheItem<TValue> item;
			// A missing key skips the cleanup, and the Remove below then returns false.
			if (_InternalDictionary.TryGetValue(key, out item))
			{
				item.Expired -= item_Expired;
				item.Dispose();
			}
			return _InternalDictionary.Remove(key);
		}
		public bool TryGetValue(TKey key, out TValue value)
		{
			bool output;
			IExpiringCacheItem<TValue> item;
			if (_InternalDictionary.TryGetValue(key, out item))
			{
				output = true;
				value = item.Value;
			}
			else
			{
				output = false;
				value = default(TValue);
			}
			return output;
		}

		public TValue this[TKey key]
		{
			// Both accessors index the inner dictionary, so a missing key throws
			// KeyNotFoundException. The setter cannot add a key; it only assigns the existing
			// wrapper's Value.
			get { return _InternalDictionary[key].Value; }
			set { _InternalDictionary[key].Value = value; }
		}
		public ICollection<TKey> Keys
		{
			get { return _InternalDictionary.Keys; }
		}
		public ICollection<TValue> Values
		{
			// Returns a new list each time, so changing it never writes back to the cache.
			get { return _InternalDictionary.Select(x => x.Value.Value).ToList(); }
		}

		public void Add(TKey key, TValue value, TimeSpan timeout)
		{
			var item = new ExpiringCacheItem<TValue>(value, timeout);
			item.Expired += item_Expired;
			// A duplicate key throws here; the new item is then detached and disposed before the
			// exception is rethrown.
			try
			{
				_InternalDictionary.Add(key, item);
			}
			catch
			{
				item.Expired -= item_Expired;
				item.Dispose();
				throw;
			}
		}

		private void item_Expired(object sender, EventArgs e)
		{
			OnItemExpired(((IExpiringCacheItem<TValue>)sender));
		}
		private void OnItemExpired(IExpiringCacheItem<TValue> item)
		{
			if (_ItemExpired != null)
			{
				// Finds the key by comparing wrapper references, which scans every entry for each
				// expiry.
				var element = _InternalDictionary.FirstOrDefault(x => (x.Value == item));
				// A missing item yields the default pair, whose value is null.
				if (element.Value != null)
				{
					_ItemExpired.Invoke(this, new ItemEventArgs<KeyValuePair<TKey, TValue>>(new KeyValuePair<TKey, TValue>(element.Key, element.Value.Value)));
				}
			}
		}
	}
}
