/*
 * Keeps a provider's devices in one observable list that is filled lazily. The first read of
 * Devices, Count, the indexer or the enumerator, or a call to TryGetItems, reaches GetItems, which
 * runs CreateItems once while SyncRoot is held. After that, derived classes keep the list current
 * through Add and Remove, which take the same lock. Remove calls OnDeviceRemoved only for a device
 * that was in the list, and Dispose disposes every device still listed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers
{
    /// <summary>
    /// A provider of a store's devices, created by ExtensionManager for the store. The devices are
    /// created when first asked for and stand in Devices; Add and Remove change that list as
    /// devices arrive and leave.
    /// </summary>
    public abstract class HardwareItemsProvider<TDevice> : IHardwareProvider<TDevice>, IItemsProvider<TDevice>, IExtension<IExtensibleStore<TDevice>>, IReadOnlyList<TDevice>, IDisposable
        where TDevice : IHardwareDevice, IComparable<TDevice>
    {
        /// <summary>
        /// Guards _Devices and _IsCreated; derived classes can lock it as well.
        /// </summary>
        protected readonly object SyncRoot = new object();

        /// <summary>
        /// The only list that changes; Devices wraps it read-only, so outside code sees changes
        /// through CollectionChanged but cannot edit it.
        /// </summary>
        private readonly ObservableCollection<TDevice> _Devices = new ObservableCollection<TDevice>();
        /// <summary>
        /// Built on the first read of Devices and then reused, so every caller subscribes to the
        /// same wrapper.
        /// </summary>
        private ReadOnlyObservableCollection<TDevice> _ReadOnlyDevices;
        /// <summary>
        /// Set before CreateItems runs, so creation happens at most once, even when CreateItems
        /// yields nothing or throws.
        /// </summary>
        private bool _IsCreated;

        /// <summary>
        /// Called only from GetItems, with SyncRoot held.
        /// </summary>
        protected abstract IEnumerable<TDevice> CreateItems();

        /// <summary>
        /// When false, TryGetItems returns an empty array and never triggers device creation.
        /// </summary>
        protected virtual bool IsValid
        {
            get { return true; }
        }

        protected virtual bool IsReusable
        {
            get { return true; }
        }

        public ReadOnlyObservableCollection<TDevice> Devices
        {
            get
            {
                // Called only so the devices exist before the wrapper is returned; the array it
                // returns is dropped.
                GetItems();
                return _ReadOnlyDevices ?? (_ReadOnlyDevices = new ReadOnlyObservableCollection<TDevice>(_Devices));
            }
        }

        /// <summary>
        /// Count, the indexer and the enumerator all go through Devices, so any of them triggers
        /// creation.
        /// </summary>
        public int Count
        {
            get { return Devices.Count; }
        }

        public TDevice this[int index]
        {
            get { return Devices[index]; }
        }

        public IEnumerator<TDevice> GetEnumerator()
        {
            return Devices.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        protected virtual IEnumerable<TDevice> GetItems()
        {
            lock (SyncRoot)
            {
                if (!_IsCreated)
                {
                    _IsCreated = true;
                    foreach (var device in CreateItems())
                    {
                        _Devices.Add(device);
                    }
                }
                // A copy taken under the lock, so callers can iterate it while Add or Remove
                // change the list.
                return _Devices.ToArray();
            }
        }

        protected virtual bool TryGetItems(out IEnumerable<TDevice> result)
        {
            result = IsValid ? GetItems() : new TDevice[0];
            // True only when at least one device exists; a valid provider with no devices gives an
            // empty array and false.
            return result.Any();
        }

        bool IItemsProvider<TDevice>.TryGetItems(out IEnumerable<TDevice> result)
        {
            return TryGetItems(out result);
        }

        /// <summary>
        /// Bridges the non-generic interface to the typed TryGetItems.
        /// </summary>
        bool IItemsProvider.TryGetItems(out IEnumerable result)
        {
            IEnumerable<TDevice> items;
            var success = TryGetItems(out items);
            result = items;
            return success;
        }

        /// <summary>
        /// Attach and Detach do nothing; the device list does not depend on the owning store.
        /// </summary>
        void IExtension<IExtensibleStore<TDevice>>.Attach(IExtensibleStore<TDevice> owner)
        {
        }

        void IExtension<IExtensibleStore<TDevice>>.Detach(IExtensibleStore<TDevice> owner)
        {
        }

        protected void Add(TDevice device)
        {
            lock (SyncRoot)
            {
                // No duplicate check: a device added twice is listed twice.
                _Devices.Add(device);
            }
        }

        protected bool Remove(TDevice device)
        {
            bool removed;
            lock (SyncRoot)
            {
                removed = _Devices.Remove(device);
            }
            if (removed)
            {
                // Runs after the lock is released.
                OnDeviceRemoved(device);
            }
            return removed;
        }

        protected virtual void OnDeviceRemoved(TDevice device)
        {
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Iterates a copy, so a device whose Dispose changes the list does not break the
                // loop.
                foreach (var device in _Devices.ToArray())
                {
                    device.Dispose();
                }
            }
        }
    }
}
