/*
 * Cache contract keyed by string with values typed T, whose members follow
 * System.Runtime.Caching.ObjectCache. It covers optional regions, expiry given as an absolute time
 * or a CacheItemPolicy, add, add-or-get, set, get, remove and count, and enumerates key/value
 * pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Caching;
namespace Vellalor.digiTICKET.Utilities.Caching
{
	public interface IObjectCache<T> : IEnumerable<KeyValuePair<string, T>>, IEnumerable
	{
		DefaultCacheCapabilities DefaultCacheCapabilities { get; }
		string Name { get; }
		T this[string key]
		{
			get;
			set;
		}
		/// <summary>
		/// Yields a CacheEntryChangeMonitor for the listed keys in the given region.
		/// </summary>
		CacheEntryChangeMonitor CreateCacheEntryChangeMonitor(IEnumerable<string> keys, string regionName = null);
		bool Contains(string key, string regionName = null);
		/// <summary>
		/// Add, AddOrGetExisting and Set each come in three forms: a key with an absolute
		/// expiration, a CacheItem with its policy, or a key with a policy.
		/// </summary>
		bool Add(string key, T value, DateTimeOffset absoluteExpiration, string regionName = null);
		bool Add(CacheItem item, CacheItemPolicy policy);
		bool Add(string key, T value, CacheItemPolicy policy, string regionName = null);
		T AddOrGetExisting(string key, T value, DateTimeOffset absoluteExpiration, string regionName = null);
		CacheItem AddOrGetExisting(CacheItem value, CacheItemPolicy policy);
		T AddOrGetExisting(string key, T value, CacheItemPolicy policy, string regionName = null);
		T Get(string key, string regionName = null);
		CacheItem GetCacheItem(string key, string regionName = null);
		void Set(string key, T value, DateTimeOffset absoluteExpiration, string regionName = null);
		void Set(CacheItem item, CacheItemPolicy policy);
		void Set(string key, T value, CacheItemPolicy policy, string regionName = null);
		IDictionary<string, T> GetValues(IEnumerable<string> keys, string regionName = null);
		IDictionary<string, T> GetValues(string regionName, params string[] keys);
		T Remove(string key, string regionName = null);
		long GetCount(string regionName = null);
	}
}
