using System;
using System.Collections.Specialized;
using System.Linq;
using Vellalor.digiTICKET.Controls.Hardware.Providers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Hardware
{
	/// <summary>
	/// Holds the default device of a store allocated: the first one it can allocate. When that
	/// device leaves the store, or none was held and one arrives, the container takes the next one
	/// and raises DeviceChanged. Dispose gives the device back.
	/// </summary>
	public class DefaultDeviceContainer<TDevice> : Disposable
		where TDevice : class, IHardwareDevice, IComparable<TDevice>
	{
		private readonly object _SyncRoot = new object();
		private HardwareStore<TDevice> _Store;
		private TDevice _Device;

		public event EventHandler<ValueChangedFromEventArgs<TDevice>> DeviceChanged;

		public DefaultDeviceContainer(HardwareStore<TDevice> store)
		{
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}
			_Store = store;
			store.TryAllocate(out _Device);
			store.CollectionChanged += OnStoreCollectionChanged;
		}

		public TDevice Device
		{
			get { return _Device; }
		}

		public bool DeviceAllocated
		{
			get { return _Device != null; }
		}

		private void OnStoreCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			TDevice previous;
			TDevice device;
			lock (_SyncRoot)
			{
				previous = _Device;
				if (previous != null && _Store.Devices.Contains(previous))
				{
					return;
				}
				if (previous != null)
				{
					previous.TryUnallocate();
				}
				_Store.TryAllocate(out device);
				_Device = device;
			}
			if (!ReferenceEquals(previous, device))
			{
				var handler = DeviceChanged;
				if (handler != null)
				{
					handler(this, new ValueChangedFromEventArgs<TDevice>(device, previous));
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _Store != null)
			{
				_Store.CollectionChanged -= OnStoreCollectionChanged;
				_Store = null;
				var device = _Device;
				_Device = null;
				if (device != null)
				{
					device.TryUnallocate();
				}
			}
			base.Dispose(disposing);
		}
	}
}
