using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;
using System.Threading;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers
{
	/// <summary>
	/// Adds a device monitor the first time items are read, and removes it on disposal.
	/// </summary>
	public abstract class HardwareItemsProviderWithMonitor<TDevice> : HardwareItemsProvider<TDevice>
		where TDevice : IHardwareDevice, IComparable<TDevice>
	{
		private bool _HasMonitor = false;
		private object _SyncRoot = new object();

		protected abstract void AddMonitorUiThread();
		protected abstract void RemoveMonitor();

		protected override IEnumerable<TDevice> GetItems()
		{
			// The lock keeps two readers from both adding the monitor.
			Monitor.Enter(_SyncRoot);
			try
			{
				EnsureMonitor();
				return base.GetItems();
			}
			finally
			{
				Monitor.Exit(_SyncRoot);
			}
		}

		protected override bool TryGetItems(out IEnumerable<TDevice> result)
		{
			Monitor.Enter(_SyncRoot);
			try
			{
				EnsureMonitor();
				return base.TryGetItems(out result);
			}
			finally
			{
				Monitor.Exit(_SyncRoot);
			}
		}

		private void EnsureMonitor()
		{
			if (!_HasMonitor)
			{
				UiThread.Invoke(new Action(AddMonitorUiThread));
				// Set only after the UI-thread call returns, so a failed add is retried on the
				// next read.
				_HasMonitor = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (_HasMonitor)
			{
				RemoveMonitor();
			}
			base.Dispose(disposing);
		}
	}
}
