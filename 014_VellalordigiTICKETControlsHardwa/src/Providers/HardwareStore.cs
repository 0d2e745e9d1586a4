/*
 * Merges the devices of every hardware provider registered as an extension into one read-only
 * observable list. The inner HardwareStoreDeviceCollection and its read-only wrapper are both
 * built through OnDemand. The first read of DeviceCollection, Devices, enumeration or a
 * CollectionChanged subscription triggers the build. At that point the extensions are cast to
 * IHardwareProvider and each one is added to the collection. Enumeration and change notifications
 * both pass through Devices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers
{
	public abstract class HardwareStore<TDevice> : ExtensibleStore<TDevice>, IHardwareProvider<TDevice>, IEnumerable<TDevice>, INotifyCollectionChanged
		where TDevice : IHardwareDevice, IComparable<TDevice>
	{
		private OnDemand<ReadOnlyObservableCollection<TDevice>> _Devices;
		private OnDemand<HardwareStoreDeviceCollection<TDevice>> _DeviceCollection;

		internal HardwareStoreDeviceCollection<TDevice> DeviceCollection
		{
			get { return _DeviceCollection.Value; }
		}

		protected HardwareStore()
		{
			_DeviceCollection = new OnDemand<HardwareStoreDeviceCollection<TDevice>>(GetDeviceCollection);
			// The wrapper reads DeviceCollection, so building Devices is what first gathers the
			// providers.
			_Devices = new OnDemand<ReadOnlyObservableCollection<TDevice>>(() => new ReadOnlyObservableCollection<TDevice>(DeviceCollection));
		}

		public ReadOnlyObservableCollection<TDevice> Devices
		{
			get { return _Devices.Value; }
		}

		/// <summary>
		/// Raised as devices arrive in and leave Devices.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			// Subscribing forces Devices, and so the provider list, to be built.
			add { ((INotifyCollectionChanged)Devices).CollectionChanged += value; }
			remove { ((INotifyCollectionChanged)Devices).CollectionChanged -= value; }
		}

		public IEnumerator<TDevice> GetEnumerator()
		{
			return Devices.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private HardwareStoreDeviceCollection<TDevice> GetDeviceCollection()
		{
			HardwareStoreDeviceCollection<TDevice> result = new HardwareStoreDeviceCollection<TDevice>();
			foreach (IHardwareProvider<TDevice> x in GetProviders())
			{
				result.Add(x);
			}
			return result;
		}

		private IEnumerable<IHardwareProvider<TDevice>> GetProviders()
		{
			// Called only from GetDeviceCollection, so providers are gathered when the collection
			// is built.
			return Extensions.Cast<IHardwareProvider<TDevice>>();
		}
	}
}
