/*
 * Finds USB devices by the vendor and product ids the subclass supplies, both in the initial scan
 * and from arrival and removal messages. The monitor filters messages by the same ids. A message's
 * DEVINST is mapped to a device path through the system USB device list. That path is compared
 * with the current Devices, ignoring case, so an arrival for a path already listed creates
 * nothing.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;
using System.Native.DeviceManagement.Usb;
using System.Native.DeviceManagement;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers.Usb
{
	public abstract class UsbItemsProvider<TDevice> : HardwareItemsProviderWitDeviceMessageMonitor<TDevice>
		where TDevice : IHardwareDevice, IComparable<TDevice>
	{
		protected abstract ushort VendorId { get; }
		protected abstract ushort ProductId { get; }
		protected override bool IsReusable { get { return true; } }
		protected override bool IsValid { get { return true; } }

		protected sealed override IEnumerable<TDevice> CreateItems()
		{
			UsbDevice[] devices;
			if (UsbDeviceManager.TryGetDevices(VendorId, ProductId, out devices))
			{
				foreach (UsbDevice device in devices)
				{
					yield return CreateDevice(device.DevicePath);
					// Only the path is kept; each UsbDevice is disposed after the caller takes the
					// created device and asks for the next one.
					device.Dispose();
				}
			}
		}

		protected abstract TDevice CreateDevice(string devicePath);

		protected override DeviceMessageMonitor CreateMonitor()
		{
			return new UsbDeviceMessageMonitor(VendorId, ProductId);
		}

		protected override bool TryCreateDevice(DeviceChangeEventArgs e, out TDevice result)
		{
			bool success = false;
			result = default(TDevice);

			string devicePath;
			if (TryGetUsbDevicePath(e.DeviceInst, out devicePath))
			{
				TDevice dummy;
				if (!TryFindDevice(devicePath, out dummy))
				{
					result = CreateDevice(devicePath);
                    // A subclass can return null from CreateDevice to skip a path, which makes the
                    // arrival report failure.
                    success = !object.Equals(result, null);
				}
			}
			return success;
		}

		private bool TryFindDevice(string devicePath, out TDevice result)
		{
			bool success = false;
			result = default(TDevice);
			foreach (TDevice x in Devices)
			{
				// Every device in the list is taken to be a UsbItem; the cast goes through
				// IHardwareDevice because TDevice is generic.
				UsbItem device = (UsbItem)(IHardwareDevice)x;
				if (string.Equals(device.DevicePath, devicePath, StringComparison.InvariantCultureIgnoreCase))
				{
					result = x;
					success = true;
					break;
				}
			}
			return success;
		}

		protected override bool TryFindDevice(DeviceChangeEventArgs e, out TDevice result)
		{
			result = default(TDevice);
			string devicePath;
			return TryGetUsbDevicePath(e.DeviceInst, out devicePath)
				&& TryFindDevice(devicePath, out result);
		}

		private static bool TryGetUsbDevicePath(uint devInst, out string result)
		{
			UsbDevice device;
			if (SystemDeviceInterfaces.Usb.Devices.TryGetFirst(x => x.DevInst == devInst, out device))
			{
				result = device.DevicePath;
			}
			else
			{
				result = null;
			}
			// Success means a device with that DEVINST was found and its path is not null.
			return result != null;
		}
	}
}
