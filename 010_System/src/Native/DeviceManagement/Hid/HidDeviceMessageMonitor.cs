/*
 * Narrows HID device-interface notifications to devices whose report descriptors include one given
 * usage. IsApplicable first applies the base monitor's check. It then accepts every
 * removal-complete event without looking at any device. For any other event it searches the
 * currently enumerated HID devices for one whose device path matches the broadcast name, and
 * accepts the event only if that device has a report with the usage.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Native.DeviceManagement.Headers;
using System.Native.DeviceManagement.Hid.HidCollections;

namespace System.Native.DeviceManagement.Hid
{
	public class HidDeviceMessageMonitor : DeviceInterfaceMessageMonitor
	{
		private Usage _Usage;

		public HidDeviceMessageMonitor(Usage usage) : base(SystemDeviceInterfaces.Input.GUID_DEVINTERFACE_HID)
		{
			this._Usage = usage;
		}

		protected override bool IsApplicable(DBT eventType, ref DEV_BROADCAST_DEVICEINTERFACE devBroadcast)
		{
			bool result = false;
			if (base.IsApplicable(eventType, ref devBroadcast))
			{
				if (eventType == DBT.DEVICEREMOVECOMPLETE)
				{
					result = true;
				}
				else
				{
					foreach (IHidDevice current in SystemDeviceInterfaces.Input.HidDevices)
					{
						if (HidDeviceMessageMonitor.MessageIsFromDevice(current, ref devBroadcast))
						{
							if (HidDeviceMessageMonitor.HasMatchingReport(current, this._Usage))
							{
								result = true;
							}
							// The loop stops at the first device whose path matches, so a matching
							// device without the usage gives false even if later devices would
							// match.
							break;
						}
					}
				}
			}
			return result;
		}

		private static bool HasMatchingReport(IHidDevice hidDevice, Usage usage)
		{
			return hidDevice.Reports.Any(delegate(IHidReportDescriptor x)
			{
				return x.Usage.Equals(usage);
			});
		}

		private static bool MessageIsFromDevice(IHidDevice hidDevice, ref DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface)
		{
			return string.Equals(hidDevice.DevicePath, devBroadcastDeviceInterface.Name, StringComparison.OrdinalIgnoreCase);
		}
	}
}
