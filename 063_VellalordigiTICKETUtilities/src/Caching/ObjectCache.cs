/*
 * Wraps a System.Runtime.Caching.ObjectCache so callers store and read values typed as T rather
 * than object. Each member forwards to the wrapped cache. Members that return values cast the
 * object result to T and turn null into default(T). Enumeration and GetValues copy entries into
 * dictionaries of T. MemoryCache<T> adds MemoryCache limits, trimming and disposal on top of this
 * forwarding, and keeps the same cache instance in its own typed field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;

namespace Vellalor.digiTICKET.Utilities.Caching
{
    public class ObjectCache<T> : IObjectCache<T>
    {
        /// <summary>
        /// The wrapped cache holds all entries; this class keeps no state of its own beyond it.
        /// </summary>
        private readonly ObjectCache _objectCache;

        public ObjectCache(ObjectCache objectCache)
        {
            _objectCache = objectCache;
        }

        #region IEnumerable<KeyValuePair<string, T>>

        /// <summary>
        /// Enumerates a snapshot: ToDictionary copies every entry at call time and casts each value
        /// to T, so one stored value that is not a T throws InvalidCastException before any item is
        /// returned.
        /// </summary>
        public IEnumerator<KeyValuePair<string, T>> GetEnumerator()
        {
            return _objectCache.ToDictionary(x => x.Key, y => (T)y.Value).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IObjectCache<TKey, T>

        #region Properties

        public DefaultCacheCapabilities DefaultCacheCapabilities
        {
            get { return _objectCache.DefaultCacheCapabilities; }
        }

        public string Name { get { return _objectCache.Name; } }

        public T this[string key]
        {
            get
            {
                // A missing key gives null from the underlying cache, which reads as default(T).
                var value = _objectCache[key];
                return value == null ? default(T) : (T)value;
            }
            set
            {
                _objectCache[key] = value;
            }
        }

        #endregion

        #region Methods

        public CacheEntryChangeMonitor CreateCacheEntryChangeMonitor(IEnumerable<string> keys, string regionName)
        {
            return _objectCache.CreateCacheEntryChangeMonitor(keys, regionName);
        }

        public bool Contains(string key, string regionName)
        {
            return _objectCache.Contains(key, regionName);
        }

        public bool Add(string key, T value, DateTimeOffset absoluteExpiration, string regionName)
        {
            return _objectCache.Add(key, value, absoluteExpiration, regionName);
        }

        public bool Add(CacheItem item, CacheItemPolicy policy)
        {
            return _objectCache.Add(item, policy);
        }

        public bool Add(string key, T value, CacheItemPolicy policy, string regionName)
        {
            return _objectCache.Add(key, value, policy, regionName);
        }

        /// <summary>
        /// Returns default(T) when the key was newly added, because the wrapped cache gives null
        /// when no entry existed; for a value-type T that result can't be told apart from an
        /// existing entry holding default(T).
        /// </summary>
        public T AddOrGetExisting(string key, T value, DateTimeOffset absoluteExpiration, string regionName)
        {
            var existing = _objectCache.AddOrGetExisting(key, value, absoluteExpiration, regionName);
            return existing == null ? default(T) : (T)existing;
        }

        public CacheItem AddOrGetExisting(CacheItem value, CacheItemPolicy policy)
        {
            return _objectCache.AddOrGetExisting(value, policy);
        }

        public T AddOrGetExisting(string key, T value, CacheItemPolicy policy, string regionName)
        {
            var existing = _objectCache.AddOrGetExisting(key, value, policy, regionName);
            return existing == null ? default(T) : (T)existing;
        }

        /// <summary>
        /// Null from the wrapped cache, for a missing key, reads as default(T); a stored value of
        /// another type throws InvalidCastException.
        /// </summary>
        public T Get(string key, string regionName)
        {
            var value = _objectCache.Get(key, regionName);
            return value == null ? default(T) : (T)value;
        }

        public CacheItem GetCacheItem(string key, string regionName)
        {
            return _objectCache.GetCacheItem(key, regionName);
        }

        public void Set(string key, T value, DateTimeOffset absoluteExpiration, string regionName)
        {
            _objectCache.Set(key, value, absoluteExpiration, regionName);
        }

        public void Set(CacheItem item, CacheItemPolicy policy)
        {
            _objectCache.Set(item, policy);
        }

        public void Set(string key, T value, CacheItemPolicy policy, string regionName)
        {
            _objectCache.Set(key, value, policy, regionName);
        }

        /// <summary>
        /// A null dictionary from the wrapped cache passes through as null; otherwise the entries
        /// are copied, with each value cast to T.
        /// </summary>
        public IDictionary<string, T> GetValues(IEnumerable<string> keys, string regionName)
        {
            var temp = _objectCache.GetValues(keys, regionName);

            return temp == null ? null : temp.ToDictionary(x => x.Key, y => (T)y.Value);
        }

        public IDictionary<string, T> GetValues(string regionName, params string[] keys)
        {
            var temp = _objectCache.GetValues(regionName, keys);

            return temp == null ? null : temp.ToDictionary(x => x.Key, y => (T)y.Value);
        }

        /// <summary>
        /// Gives the removed value, or default(T) when no entry matched the key.
        /// </summary>
        public T Remove(string key, string regionName)
        {
            var removed = _objectCache.Remove(key, regionName);
            return removed == null ? default(T) : (T)removed;
        }

        public long GetCount(string regionName)
        {
            return _objectCache.GetCount(regionName);
        }

        #endregion

        #endregion
    }

    public class MemoryCache<T> : ObjectCache<T>, IMemoryCache<T>, IDisposable
    {
        /// <summary>
        /// The same instance the base class wraps, kept typed so the MemoryCache-only members can
        /// reach it.
        /// </summary>
        private readonly MemoryCache _MemoryCache;
        #region Dispose

        protected bool IsDisposed { get; private set; }

        /// <summary>
        /// Lets derived classes wrap an existing MemoryCache, while the public constructor below
        /// builds a new one.
        /// </summary>
        protected MemoryCache(MemoryCache memoryCache)
            : base(memoryCache)
        {
            _MemoryCache = memoryCache;
        }

        /// <summary>
        /// Creates a new named MemoryCache and passes config through; null uses the cache's
        /// defaults.
        /// </summary>
        public MemoryCache(string name, System.Collections.Specialized.NameValueCollection config = null)
            : this(new MemoryCache(name, config))
        {
        }

        /// <summary>
        /// IsDisposed makes repeat calls do nothing, and suppressing finalization after disposal
        /// keeps the finalizer from later running Dispose(false).
        /// </summary>
        public void Dispose()
        {
            if (!IsDisposed)
            {
                Dispose(true);
                IsDisposed = true;
                GC.SuppressFinalize(this);
            }
        }

        public long CacheMemoryLimit { get { return _MemoryCache.CacheMemoryLimit; } }
        public long PhysicalMemoryLimit { get { return _MemoryCache.PhysicalMemoryLimit; } }
        public TimeSpan PollingInterval { get { return _MemoryCache.PollingInterval; } }

        /// <summary>
        /// Forwards to MemoryCache.Trim, which removes about the given percentage of entries and
        /// returns how many were removed.
        /// </summary>
        public long Trim(int percent)
        {
            return _MemoryCache.Trim(percent);
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~MemoryCache()
        {
            if (!IsDisposed)
            {
                Dispose(false);
                IsDisposed = true;
            }
        }
        #endregion

        /// <summary>
        /// Disposes the wrapped cache on both paths, whatever disposing says; an override that
        /// skips base.Dispose(disposing) leaves that cache undisposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            _MemoryCache.Dispose();
        }
    }
}
