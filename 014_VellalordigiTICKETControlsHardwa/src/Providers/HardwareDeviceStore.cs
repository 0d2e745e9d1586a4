/*
 * Merges the devices of every hardware device provider into one sorted, read-only view and
 * forwards their changes as collection-change notifications. The provider list is built lazily, on
 * first read of Providers or first subscription to CollectionChanged, from the providers that
 * Extensions.FindAll returns. It then stays subscribed to that list's own changes. Enumeration and
 * indexing flatten all providers' devices and sort them with the devices' own comparison.
 * Allocation walks that sorted sequence, so lower-sorting devices are tried first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers
{
    /// <summary>
    /// Represents a collection of hardware devices.
    /// </summary>
    /// <typeparam name="TDevice">
    /// A hardware device type.
    /// </typeparam>
    public class HardwareDeviceStore<TDevice> : ExtensibleStore<TDevice>, IHardwareDeviceStore<TDevice>
        where TDevice : IHardwareDevice, IComparable<TDevice>
    {
        /// <summary>
        /// Guards only the one-time creation of _Providers in EnsureProviders.
        /// </summary>
        private object _SyncRoot = new object();

        NotifyCollectionChangedEventHandler _CollectionChanged;
        /// <summary>
        /// Stays null until EnsureProviders runs; always read it through Providers so it is
        /// initialised first.
        /// </summary>
        IList<IHardwareDeviceProvider<TDevice>> _Providers;

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareDeviceStore{TDevice}"/> class.
        /// </summary>
        public HardwareDeviceStore()
        {
        }

        #endregion

        #region IEnumerable Members
        /// <summary>
        /// Returns an enumerator that iterates through entities in the <see cref="HardwareDeviceStore{TDevice}"/>.
        /// </summary>
        /// <returns>
        /// An <see cref="IEnumerator{TDevice}"/> instance that can be used to iterate through the <see cref="HardwareDeviceStore{TDevice}"/>.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        /// <summary>
        /// Returns an enumerator that iterates through entities in the <see cref="HardwareDeviceStore{TDevice}"/>.
        /// </summary>
        /// <returns>
        /// An <see cref="IEnumerator{TDevice}"/> instance that can be used to iterate through the <see cref="HardwareDeviceStore{TDevice}"/>.
        /// </returns>
        public IEnumerator<TDevice> GetEnumerator()
        {
            // Builds a fresh flattened, sorted sequence on each call, so the order follows the
            // devices' IComparable implementation. For example, provider A holding {3, 1} and
            // provider B holding {2} enumerate as 1, 2, 3.
            return Providers.SelectMany(x => x).OrderBy(x => x).GetEnumerator();
        }
        #endregion
        #region IHardwareDevice
        public bool CanAllocate
        {
            get
            {
                // True when at least one provider reports it can allocate; Any stops at the first
                // such provider.
                return Providers.Any(x => x.CanAllocate);
            }
        }

        bool IHardwareDeviceProvider.TryAllocate(out IHardwareDevice result)
        {
            TDevice device;
            // Implicit cast from TDevice to IHardwareDevice prevents out type/out var hack
            result = TryAllocate(out device) ? (IHardwareDevice)device : null;
            return result != null;
        }

        bool IHardwareDeviceProvider.TryAllocateAll(out IEnumerable<IHardwareDevice> result)
        {
            IEnumerable<TDevice> devices;
            // Cast is lazy, so the devices are only converted to IHardwareDevice as the caller
            // enumerates them.
            result = TryAllocateAll(out devices) ? devices.Cast<IHardwareDevice>() : null;
            return result != null;
        }

        public bool TryAllocate(out TDevice result)
        {
            // Tries devices in sorted order and stops with the first one whose TryAllocate
            // succeeds.
            return this.TryGetFirst(x => x.TryAllocate(), out result);
        }

        public bool TryAllocateAll(out IEnumerable<TDevice> result)
        {
            // Where is lazy, so each device's TryAllocate call runs only as TryGetAny walks the
            // filtered sequence.
            return this.Where(x => x.TryAllocate()).TryGetAny(out result);
        }

        #endregion

        #region IHardwareDeviceStore<TDevice> Implementation

        public IList<IHardwareDeviceProvider<TDevice>> Providers
        {
            get
            {
                // The first read triggers provider discovery and wiring.
                EnsureProviders();
                return _Providers;
            }
        }
        #endregion

        #region INotifyCollectionChanged Implementation

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                // Wires up the providers before adding the handler, so later device changes reach
                // it. Devices present at initialisation were reported before any handler existed.
                EnsureProviders();
                _CollectionChanged += value;
            }
            remove
            {
                _CollectionChanged -= value;
            }
        }

        #endregion

        #region IReadOnlyList<TDevice> Implementation

        public int Count
        {
            // Counts without sorting, unlike the indexer and the enumerator.
            get { return Providers.SelectMany(x => x).Count(); }
        }

        public TDevice this[int index]
        {
            get
            {
                // Re-sorts on every access, so each lookup costs a full flatten and sort. With the
                // devices 1, 2, 3 from the example above, this[1] returns 2. An index outside 0 to
                // Count - 1 makes ElementAt throw.
                return Providers.SelectMany(x => x).OrderBy(x => x).ElementAt(index);
            }
        }

        #endregion

        #region Event Handling
        #region Event Handlers
        #region Event Raisers
        #region OnCollectionChanged

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Copies the handler to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            NotifyCollectionChangedEventHandler copy = _CollectionChanged;
            if (copy != null)
            {
                copy(this, e);
            }
        }
        #endregion
        #endregion
        #region Change Handlers
        #region OnDeviceAdded

        private void OnDeviceAdded(TDevice device)
        {
            // The index comes from the device's position in the store's sorted enumeration.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, device, this.IndexOf(device)));
        }

        #endregion
        #region OnDeviceCollectionChanged

        void OnDeviceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removals are handled before additions, so a replace arrives as a remove followed by
            // an add.
            if (e.OldItems != null)
            {
                foreach (TDevice device in e.OldItems)
                {
                    OnDeviceRemoved(device);
                }
            }

            if (e.NewItems != null)
            {
                foreach (TDevice device in e.NewItems)
                {
                    OnDeviceAdded(device);
                }
            }
        }

        #endregion
        #region OnDeviceRemoved

        private void OnDeviceRemoved(TDevice device)
        {
            // The position is computed with GetBinaryInsertIndex over a sorted snapshot of the
            // store, from 0 to Count.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, device, this.ToList().GetBinaryInsertIndex(device, 0, Count, false)));
        }

        #endregion

        #region OnProviderAdded

        private void OnProviderAdded(IHardwareDeviceProvider<TDevice> provider)
        {
            // Announces the devices the provider already holds, then subscribes so later changes
            // in that provider are forwarded too.
            foreach (TDevice device in provider)
            {
                OnDeviceAdded(device);
            }
            provider.CollectionChanged += OnDeviceCollectionChanged;
        }
        #endregion
        #region OnProviderCollectionChanged

        void OnProviderCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (IHardwareDeviceProvider<TDevice> provider in e.OldItems)
                {
                    OnProviderRemoved(provider);
                }
            }

            if (e.NewItems != null)
            {
                foreach (IHardwareDeviceProvider<TDevice> provider in e.NewItems)
                {
                    OnProviderAdded(provider);
                }
            }
        }

        #endregion
        #region OnProviderRemoved

        void OnProviderRemoved(IHardwareDeviceProvider<TDevice> provider)
        {
            // Unsubscribes first so no further change events arrive from this provider, then
            // announces removal of each device it still holds.
            provider.CollectionChanged -= OnDeviceCollectionChanged;
            foreach (var device in provider)
            {
                OnDeviceRemoved(device);
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion

        #region Methods
        #region Non-Event

        private void EnsureProviders()
        {
            // Double-checked lock: the unlocked test skips locking once the list exists, and the
            // second test stops two threads from both building it.
            if (_Providers == null)
            {
                lock (_SyncRoot)
                {
                    if (_Providers == null)
                    {
                        // Assigned before the discovery loop. OnDeviceAdded enumerates the store
                        // through Providers, and this re-entry must see a non-null list rather
                        // than start another build.
                        _Providers = new ObservableList<IHardwareDeviceProvider<TDevice>>();

                        // Providers found here are announced through OnProviderAdded directly. The
                        // list's own change event is subscribed only after the loop, so these
                        // initial adds are not handled twice.
                        foreach (IHardwareDeviceProvider<TDevice> item in Extensions.FindAll<IHardwareDeviceProvider<TDevice>>())
                        {
                            _Providers.Add(item);
                            OnProviderAdded(item);
                        }

                        ((INotifyCollectionChanged)_Providers).CollectionChanged += OnProviderCollectionChanged;
                    }
                }
            }
        }

        #endregion
        #endregion
    }
}
