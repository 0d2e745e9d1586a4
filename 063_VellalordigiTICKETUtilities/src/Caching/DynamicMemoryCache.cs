/*
 * Wraps a MemoryCache so that each entry stores a factory instead of a value. Every add or set
 * turns the factory into an ExpiringValueAccessor, and every read returns what that accessor
 * produces. The entry's sliding expiration is moved out of the MemoryCache policy and becomes the
 * accessor's refresh interval. The entry stays cached while its value is recomputed lazily once
 * the interval has passed. Typed overloads convert the Func<T> with Cast and reuse the object
 * overloads. Time-based overloads build a CacheItemPolicy and end in the policy overload, which is
 * the only one of each group that calls MemoryCache.
 */
namespace Vellalor.digiTICKET.Utilities.Caching
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Caching;

    public class DynamicMemoryCache : Disposable, IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Name used by the parameterless constructor. Each instance creates its own MemoryCache,
        /// so two caches with this name do not share entries.
        /// </summary>
        private const string DEFAULT = "Default2";

        private MemoryCache _MemoryCache;

        public DefaultCacheCapabilities DefaultCacheCapabilities { get { return _MemoryCache.DefaultCacheCapabilities; } }

        public string Name { get { return _MemoryCache.Name; } }

        /// <summary>
        /// Reading unwraps through Get. Writing throws NotSupportedException; entries go in through
        /// Add, AddOrGetExisting or Set instead.
        /// </summary>
        public object this[string key] { get { return Get(key); } set { throw new NotSupportedException(); } }

        public long CacheMemoryLimit { get { return _MemoryCache.CacheMemoryLimit; } }

        public long PhysicalMemoryLimit { get { return _MemoryCache.PhysicalMemoryLimit; } }

        public TimeSpan PollingInterval { get { return _MemoryCache.PollingInterval; } }

        public DynamicMemoryCache()
            : this(DEFAULT)
        {
            return;
        }

        public DynamicMemoryCache(string name)
        {
            _MemoryCache = new MemoryCache(name);
            return;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            // Builds a dictionary snapshot by reading Value on every entry, so enumerating can run
            // the factory of each entry whose interval has passed.
            return _MemoryCache.ToDictionary(x => x.Key, y => ((ExpiringValueAccessor)y.Value).Value).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public CacheEntryChangeMonitor CreateCacheEntryChangeMonitor(IEnumerable<string> keys, string regionName = null)
        {
            return _MemoryCache.CreateCacheEntryChangeMonitor(keys, regionName);
        }

        public bool Contains(string key, string regionName = null)
        {
            return _MemoryCache.Contains(key, regionName);
        }

        public object Get(string key, string regionName = null)
        {
            var raw = _MemoryCache.Get(key, regionName);
            // MemoryCache.Get returns null for a missing key. A factory that returns null gives
            // the same result, so use Contains to tell the two apart.
            return raw != null ? ((ExpiringValueAccessor)raw).Value : null;
        }

        public CacheItem GetCacheItem(string key, string regionName = null)
        {
            return _MemoryCache.GetCacheItem(key, regionName);
        }

        public IDictionary<string, object> GetValues(IEnumerable<string> keys, string regionName = null)
        {
            var raw = _MemoryCache.GetValues(keys, regionName);
            // Each returned wrapper is unwrapped through Value, which may run its factory.
            return raw != null ? raw.ToDictionary(x => x.Key, y => ((ExpiringValueAccessor)y.Value).Value) : null;
        }

        public IDictionary<string, object> GetValues(string regionName, params string[] keys)
        {
            var raw = _MemoryCache.GetValues(regionName, keys);
            return raw != null ? raw.ToDictionary(x => x.Key, y => ((ExpiringValueAccessor)y.Value).Value) : null;
        }

        public object Remove(string key, string regionName = null)
        {
            var raw = _MemoryCache.Remove(key, regionName);
            // The removed entry's value is produced through its accessor, so a lapsed value is
            // recomputed once more on removal.
            return raw != null ? ((ExpiringValueAccessor)raw).Value : null;
        }

        public long GetCount(string regionName = null)
        {
            return _MemoryCache.GetCount(regionName);
        }

        protected override void Dispose(bool disposing)
        {
            _MemoryCache.Dispose();
            return;
        }

        /// <summary>Purges cache items to reach the percentage specified. For example, if 35 is passed, then the cache will be reduced to 35% of its current size.</summary>
        /// <param name="percent">The percentage to reduce the cache to.</param>
        /// <returns>The amount of memory trimmed. This is not the cache size, but rather the amount of memory freed.</returns>
        public long Trim(int percent)
        {
            return _MemoryCache.Trim(percent);
        }

        public bool Add(string key, Func<object> value, DateTimeOffset absoluteExpiration, string regionName = null)
        {
            return Add(key, value, new CacheItemPolicy { AbsoluteExpiration = absoluteExpiration }, regionName);
        }

        public bool Add<T>(string key, Func<T> value, DateTimeOffset absoluteExpiration, string regionName = null)
        {
            return Add(key, value.Cast<Func<object>>(), absoluteExpiration, regionName);
        }

        public bool Add(string key, Func<object> value, TimeSpan slidingExpiration, string regionName = null)
        {
            return Add(key, value, new CacheItemPolicy { SlidingExpiration = slidingExpiration }, regionName);
        }

        public bool Add<T>(string key, Func<T> value, TimeSpan slidingExpiration, string regionName = null)
        {
            return Add(key, value.Cast<Func<object>>(), slidingExpiration, regionName);
        }

        public bool Add(string key, Func<object> value, CacheItemPolicy policy, string regionName = null)
        {
            // Create rewrites the policy before MemoryCache.Add sees it. Add returns false when
            // the key already exists, and the new factory is then discarded.
            return _MemoryCache.Add(key, ExpiringValueAccessor.Create(value, ref policy), policy, regionName);
        }

        public bool Add<T>(string key, Func<T> value, CacheItemPolicy policy, string regionName = null)
        {
            return Add(key, value.Cast<Func<object>>(), policy, regionName);
        }

        public object AddOrGetExisting(string key, Func<object> value, DateTimeOffset absoluteExpiration, string regionName = null)
        {
            return AddOrGetExisting(key, value, new CacheItemPolicy { AbsoluteExpiration = absoluteExpiration }, regionName);
        }

        public T AddOrGetExisting<T>(string key, Func<T> value, DateTimeOffset absoluteExpiration, string regionName = null)
        {
            return (T)AddOrGetExisting(key, value.Cast<Func<object>>(), absoluteExpiration, regionName);
        }

        public object AddOrGetExisting(string key, Func<object> value, TimeSpan slidingExpiration, string regionName = null)
        {
            return AddOrGetExisting(key, value, new CacheItemPolicy { SlidingExpiration = slidingExpiration }, regionName);
        }

        public T AddOrGetExisting<T>(string key, Func<T> value, TimeSpan slidingExpiration, string regionName = null)
        {
            return (T)AddOrGetExisting(key, value.Cast<Func<object>>(), slidingExpiration, regionName);
        }

        public object AddOrGetExisting(string key, Func<object> value, CacheItemPolicy policy, string regionName = null)
        {
            // MemoryCache.AddOrGetExisting returns null when it inserted the entry, so the new
            // wrapper is read back with Get. Either way the caller gets Value. For example, if the
            // key is absent, the factory runs now on the first read. If the key holds a fresh
            // value, that value comes back and the new factory is never called.
            var result = _MemoryCache.AddOrGetExisting(key, ExpiringValueAccessor.Create(value, ref policy), policy, regionName);
            if (result == null)
                result = _MemoryCache.Get(key, regionName);
            return ((ExpiringValueAccessor)result).Value;
        }

        public T AddOrGetExisting<T>(string key, Func<T> value, CacheItemPolicy policy, string regionName = null)
        {
            return (T)AddOrGetExisting(key, value.Cast<Func<object>>(), policy, regionName);
        }

        public void Set(string key, Func<object> value, DateTimeOffset absoluteExpiration, string regionName = null)
        {
            Set(key, value, new CacheItemPolicy { AbsoluteExpiration = absoluteExpiration }, regionName);
        }

        public void Set<T>(string key, Func<T> value, DateTimeOffset absoluteExpiration, string regionName = null)
        {
            Set(key, value.Cast<Func<object>>(), absoluteExpiration, regionName);
        }

        public void Set(string key, Func<object> value, TimeSpan slidingExpiration, string regionName = null)
        {
            Set(key, value, new CacheItemPolicy { SlidingExpiration = slidingExpiration }, regionName);
        }

        public void Set<T>(string key, Func<T> value, TimeSpan slidingExpiration, string regionName = null)
        {
            Set(key, value.Cast<Func<object>>(), slidingExpiration, regionName);
        }

        public void Set(string key, Func<object> value, CacheItemPolicy policy, string regionName = null)
        {
            // Set replaces any existing entry, so the old accessor and its stored value are
            // dropped and the next read calls the new factory.
            _MemoryCache.Set(key, ExpiringValueAccessor.Create(value, ref policy), policy, regionName);
            return;
        }

        public void Set<T>(string key, Func<T> value, CacheItemPolicy policy, string regionName = null)
        {
            Set(key, value.Cast<Func<object>>(), policy, regionName);
        }

        private static object Get(object value)
        {
            return ((ExpiringValueAccessor)value).Value;
        }

        /// <summary>An accessor that fetches an expensive value and optionally caches it for a given duration.</summary>
        private class ExpiringValueAccessor : Disposable
        {
            private string _Description;

            private DateTime _ExpiresOn;

            private TimeSpan _ExpirationInterval;

            private Func<object> _Accessor;

            /// <summary>
            /// Guards the refresh so that concurrent readers of an expired value run the factory
            /// once.
            /// </summary>
            private object _ValueLock = new object();

            private volatile object _Value;

            public object Value
            {
                get
                {
                    var valueCreated = false;
                    // _ExpiresOn starts at DateTime.MinValue, so the first read always calls the
                    // factory. The check is repeated inside the lock because another thread may
                    // have refreshed the value while this one waited.
                    if (DateTime.Now > _ExpiresOn)
                    {
                        lock (_ValueLock)
                        {
                            if (DateTime.Now > _ExpiresOn)
                            {
                                _Value = _Accessor();
                                // A zero interval means the value is computed once and kept as
                                // long as the entry stays in the cache. For example, with a
                                // 5-minute interval a first read at 10:00 sets the expiry to
                                // 10:05. A read at 10:03 then returns the stored value, and a read
                                // at 10:06 calls the factory again.
                                _ExpiresOn = _ExpirationInterval != TimeSpan.Zero ? DateTime.Now.Add(_ExpirationInterval) : DateTime.MaxValue;
                                valueCreated = true;
                            }
                        }
                    }
                    // Logs through DebugX whether this read called the factory or reused the
                    // stored value.
                    DebugX.WriteLine(string.Format("Get value from {0} using {1}", _Description, valueCreated ? "method" : "cache"));
                    return _Value;
                }
            }

            private ExpiringValueAccessor(Func<object> accessor, TimeSpan expirationInterval)
            {
                _Description = GetDescription(accessor);
                _Accessor = accessor;
                _ExpirationInterval = expirationInterval;
                return;
            }

            protected override void Dispose(bool disposing)
            {
                _Accessor = null;
                return;
            }

            public static ExpiringValueAccessor Create(Func<object> accessor, ref CacheItemPolicy existingPolicy)
            {
                // The caller's sliding expiration becomes the refresh interval. A policy without
                // one holds TimeSpan.Zero here, which the Value getter treats as compute-once.
                var expirationInterval = existingPolicy.SlidingExpiration;
                // After this rewrite MemoryCache holds the entry with no sliding expiration and
                // the maximum absolute expiration, leaving value refresh to the accessor.
                existingPolicy.SlidingExpiration = TimeSpan.Zero;
                existingPolicy.AbsoluteExpiration = DateTimeOffset.MaxValue;
                return new ExpiringValueAccessor(accessor, expirationInterval);
            }

            private static string GetDescription(Func<object> accessor)
            {
                // Gives the declaring type and method name of the factory, used only in the log
                // line.
                return string.Format("{0}.{1}()", accessor.Method.DeclaringType.Name, accessor.Method.Name);
            }
        }
    }
}
