/*
 * Presents the services and service records of one remote Bluetooth device as a read-only
 * dictionary that queries the device lazily through native calls. The list of services is fetched
 * once, on the first call to Count or Keys or on a ContainsKey miss. Records for a single service
 * are fetched on first lookup and cached, including a null result for a service with no records.
 * Enumerating pairs or values first loads records for every known key, and a shared lock object
 * guards the one-time key and full-value loads.
 */
namespace System.Net.Bluetooth
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Native;
    using System.Threading;

    internal class UnknownServiceRecordDictionary : IReadOnlyDictionary<BluetoothService, ServiceRecordCollection>, IReadOnlyCollection<KeyValuePair<BluetoothService, ServiceRecordCollection>>, IEnumerable<KeyValuePair<BluetoothService, ServiceRecordCollection>>, IEnumerable
    {
        private BT_ADDR _Address;
        /// <summary>
        /// Set once the service list has been read from the device; after that, _Keys is not
        /// refreshed.
        /// </summary>
        private bool _AllKeysLoaded;
        private bool _AllValuesLoaded;
        /// <summary>
        /// Cache of fetched records; a null value marks a service that was already queried and
        /// returned no records.
        /// </summary>
        private IDictionary<BluetoothService, ServiceRecordCollection> _InternalDictionary;
        /// <summary>
        /// Starts as an empty list and is replaced by the device's service array on the first key
        /// load.
        /// </summary>
        private IList<BluetoothService> _Keys;
        private object _SyncRoot = new object();

        public UnknownServiceRecordDictionary(ref BT_ADDR address)
        {
            this._Address = address;
            this._InternalDictionary = new Dictionary<BluetoothService, ServiceRecordCollection>();
            this._Keys = new List<BluetoothService>();
        }

        public IEnumerator<KeyValuePair<BluetoothService, ServiceRecordCollection>> GetEnumerator()
        {
            // All records are loaded before enumeration, so the returned enumerator covers every
            // known service and not only those looked up so far.
            this.EnsureAllValuesLoaded();
            return this._InternalDictionary.GetEnumerator();
        }

        private IList<BluetoothService> GetAllKeys()
        {
            return Win32.BthEnumerateServices(ref this._Address).ToArray<BluetoothService>();
        }

        private void EnsureAllKeysLoaded()
        {
            // EnsureAllValuesLoaded sets its flag only after loading the keys, so that flag alone
            // is enough to let later calls skip the lock.
            if (!this._AllValuesLoaded)
            {
                Monitor.Enter(this._SyncRoot);
                try
                {
                    // Checked again inside the lock, so two threads racing here cause only one
                    // device query.
                    if (!this._AllKeysLoaded)
                    {
                        this._Keys = this.GetAllKeys();
                        this._AllKeysLoaded = true;
                    }
                }
                finally
                {
                    Monitor.Exit(this._SyncRoot);
                }
            }
        }

        private void EnsureAllValuesLoaded()
        {
            if (!this._AllValuesLoaded)
            {
                Monitor.Enter(this._SyncRoot);
                try
                {
                    if (!this._AllValuesLoaded)
                    {
                        // This thread already holds the lock here; Monitor is reentrant, so the
                        // nested Enter does not block.
                        this.EnsureAllKeysLoaded();
                        foreach (BluetoothService service in this._Keys)
                        {
                            // Services already cached by TryGetValue are skipped, so their
                            // entries, including null ones, are kept and not queried again.
                            if (!this._InternalDictionary.ContainsKey(service))
                            {
                                // Unlike TryGetValue, this path stores a collection even when the
                                // raw byte array is empty.
                                this._InternalDictionary.Add(service, new ServiceRecordCollection(Win32.BthEnumerateServiceRecordsRaw(ref this._Address, service)));
                            }
                        }
                        this._AllValuesLoaded = true;
                    }
                }
                finally
                {
                    Monitor.Exit(this._SyncRoot);
                }
            }
        }

        private ServiceRecordCollection GetValue(BluetoothService key)
        {
            ServiceRecordCollection values;
            // TryGetValue returns false for a service with no records, so the indexer throws
            // InvalidOperationException in that case.
            if (!this.TryGetValue(key, out values))
            {
                throw new InvalidOperationException("Sequence contains no matching elements");
            }
            return values;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public int Count
        {
            get
            {
                // Counts the services the device reports, which needs no record fetches.
                this.EnsureAllKeysLoaded();
                return this._Keys.Count;
            }
        }

        public ServiceRecordCollection this[BluetoothService key]
        {
            get
            {
                return this.GetValue(key);
            }
        }

        public IEnumerable<BluetoothService> Keys
        {
            get
            {
                this.EnsureAllKeysLoaded();
                // Returns a new array, so callers cannot alter the internal key list.
                return this._Keys.ToArray<BluetoothService>();
            }
        }

        public IEnumerable<ServiceRecordCollection> Values
        {
            get
            {
                this.EnsureAllValuesLoaded();
                return this._InternalDictionary.Values;
            }
        }

        public bool ContainsKey(BluetoothService key)
        {
            // Before the first load, _Keys is the empty list from the constructor, so the first
            // lookup misses and triggers the device query; after that, a miss returns false
            // without another query.
            bool contains = this._Keys.Contains(key);
            if (!contains && !this._AllKeysLoaded)
            {
                this.EnsureAllKeysLoaded();
                contains = this._Keys.Contains(key);
            }
            return contains;
        }

        public bool TryGetValue(BluetoothService key, out ServiceRecordCollection value)
        {
            // TryGetValue is also called by the getter
            if (!this._InternalDictionary.TryGetValue(key, out value))
            {
                // Runs on every cache miss, and the key is not first checked against the service
                // list.
                byte[] records = Win32.BthEnumerateServiceRecordsRaw(ref this._Address, key);
                if (records.Length > 0)
                {
                    value = new ServiceRecordCollection(records);
                }
                else
                {
                    value = null;
                }
                // Caches null for an empty result, so a later lookup of the same service returns
                // false without querying the device again.
                this._InternalDictionary[key] = value;
            }

            return !(value == null);
        }
    }
}
