/*
 * Keeps a provider's device list in step with system device arrival and removal messages.
 * AddMonitorUiThread gets a monitor from the subclass, hooks the handlers and registers it with
 * Win32; RemoveMonitor undoes those steps in reverse order and disposes it. Each throws if called
 * twice in a row. An arrival adds a device only when the subclass can create one, and a removal
 * removes either the device the subclass finds or, when the message names none, every device that
 * is no longer configured.
 */
using System;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using System.Native;
using System.Native.DeviceManagement;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers
{
	public abstract class HardwareItemsProviderWitDeviceMessageMonitor<TDevice> : HardwareItemsProviderWithMonitor<TDevice>
		where TDevice : IHardwareDevice, IComparable<TDevice>
	{
		private DeviceMessageMonitor _MessageMonitor;

		protected abstract DeviceMessageMonitor CreateMonitor();
		protected abstract bool TryCreateDevice(DeviceChangeEventArgs e, out TDevice result);
		protected abstract bool TryFindDevice(DeviceChangeEventArgs e, out TDevice result);

		protected override void AddMonitorUiThread()
		{
			if (_MessageMonitor != null)
			{
				throw new InvalidOperationException("Message monitor already added");
			}
			_MessageMonitor = CreateMonitor();
			_MessageMonitor.DeviceArrival += OnDeviceArrived;
			_MessageMonitor.DeviceRemoveComplete += OnDeviceRemoved;
			Win32.AddMessageMonitor(_MessageMonitor);
		}

		protected override void RemoveMonitor()
		{
			if (_MessageMonitor == null)
			{
				throw new InvalidOperationException("Message handler does not exist");
			}
			// Unregistering first stops messages reaching the handlers before they are detached
			// and the monitor is disposed.
			Win32.RemoveMessageMonitor(_MessageMonitor);
			_MessageMonitor.DeviceRemoveComplete -= OnDeviceRemoved;
			_MessageMonitor.DeviceArrival -= OnDeviceArrived;
			_MessageMonitor.Dispose();
			_MessageMonitor = null;
		}

		protected virtual void OnDeviceArrived(object sender, DeviceChangeEventArgs e)
		{
			DebugX.WriteLine("OnDeviceArrived devInst " + e.DeviceInst);

			TDevice newDevice;
			if (TryCreateDevice(e, out newDevice))
			{
				AddDevice(newDevice);
			}
		}

		protected virtual void OnDeviceRemoved(object sender, DeviceChangeEventArgs e)
		{
			TDevice device;
			// A zero DEVINST means the message names no device, so every device refreshes its
			// state, and any device that has lost the Configured flag is removed.
			if (e.DeviceInst == default(DEVINST))
			{
                // Copied to an array because RemoveDevice changes Devices during the loop.
                TDevice[] toRemove = this.Devices.ToArray(); 
				foreach (TDevice x in toRemove)
				{
					x.RefreshDeviceState();
					if ((x.DeviceState & HardwareStates.Configured) == 0)
					{
						RemoveDevice(x);
					}
				}
			}
			else if (TryFindDevice(e, out device))
			{
				RemoveDevice(device);
			}
		}

		protected virtual void AddDevice(TDevice value)
		{
			Add(value);
		}

		protected virtual void RemoveDevice(TDevice value)
		{
			// Disposed only when Remove reports the device was in the list.
			if (Remove(value))
			{
				value.Dispose();
			}
		}
	}
}
