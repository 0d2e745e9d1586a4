using System;
using System.Collections.Specialized;
using Vellalor.digiTICKET.Controls.Hardware.Providers;

namespace Vellalor.digiTICKET.Controls.Hardware
{
	/// <summary>
	/// Follows a store: a feature is supported while the store holds at least one device, and
	/// IsSupportedChanged is raised when that turns.
	/// </summary>
	public class IsSupportedListener<TDevice>
		where TDevice : IHardwareDevice, IComparable<TDevice>
	{
		private readonly HardwareStore<TDevice> _Store;
		private bool _IsSupported;

		public event EventHandler IsSupportedChanged;

		public IsSupportedListener(HardwareStore<TDevice> store)
		{
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}
			_Store = store;
			_IsSupported = store.Devices.Count > 0;
			store.CollectionChanged += OnStoreCollectionChanged;
		}

		public bool IsSupported
		{
			get { return _IsSupported; }
		}

		private void OnStoreCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			var value = _Store.Devices.Count > 0;
			if (value != _IsSupported)
			{
				_IsSupported = value;
				var handler = IsSupportedChanged;
				if (handler != null)
				{
					handler(this, EventArgs.Empty);
				}
			}
		}
	}
}
