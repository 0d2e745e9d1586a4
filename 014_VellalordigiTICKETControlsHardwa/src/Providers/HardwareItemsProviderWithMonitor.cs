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
		private object _MonitorSyncRoot = new object();

		protected abstract void AddMonitorUiThread();
		protected abstract void RemoveMonitor();

		protected override IEnumerable<TDevice> GetItems()
		{
			// The monitor is added before the lock is taken, because adding it waits on the UI
			// thread, which may itself be waiting on the lock.
			EnsureMonitor();
			Monitor.Enter(_SyncRoot);
			try
			{
				return base.GetItems();
			}
			finally
			{
				Monitor.Exit(_SyncRoot);
			}
		}

		protected override bool TryGetItems(out IEnumerable<TDevice> result)
		{
			EnsureMonitor();
			Monitor.Enter(_SyncRoot);
			try
			{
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
				UiThread.Invoke(new Action(AddMonitorOnceUiThread));
			}
		}

		private void AddMonitorOnceUiThread()
		{
			// The lock keeps two readers from both adding the monitor when there is no UI thread
			// and each runs this directly.
			lock (_MonitorSyncRoot)
			{
				if (!_HasMonitor)
				{
					AddMonitorUiThread();
					// Set only after the add returns, so a failed add is retried on the
					// next read.
					_HasMonitor = true;
				}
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
