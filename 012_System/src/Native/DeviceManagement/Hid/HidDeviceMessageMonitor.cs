/*
 * Narrows HID device interface notifications to devices that expose a report with a given usage
 * page and usage. For an event the base class accepts, removals pass straight through. Other
 * events enumerate the HID interfaces currently present, find the one whose device path equals the
 * broadcast name, and check that device's reports.
 */
using System.Native.DeviceManagement.Headers;
using System.Native.DeviceManagement.Hid.Headers;
using System.Linq;
using Microsoft.Win32.SafeHandles;
using System.Native.DeviceManagement.Hid.HidCollections;

namespace System.Native.DeviceManagement.Hid
{
    public class HidDeviceMessageMonitor : DeviceInterfaceMessageMonitor
    {
        private readonly ushort _UsagePage;
        private readonly ushort _Usage;

        /// <summary>
        /// Registers for the HID device interface class and keeps the usage page and usage that
        /// arrival events are matched against.
        /// </summary>
        public HidDeviceMessageMonitor(ushort usagePage, ushort usage)
            : base(SystemDeviceInterfaces.Input.GUID_DEVINTERFACE_HID)
        {
            _UsagePage = usagePage;
            _Usage = usage;
        }

        internal override bool IsDeviceApplicable(DBT eventType, ref DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface)
        {
            bool result = false;
            if (base.IsDeviceApplicable(eventType, ref devBroadcastDeviceInterface))
            {
                // A fresh device set is built for each notification and disposed when the check
                // ends.
                using (var hidDevices = new DeviceInfoSet<HidDevice>(new DeviceInfoSetFilter(SystemDeviceInterfaces.Input.GUID_DEVINTERFACE_HID)))
                {
                    // Removal events are accepted for any HID interface the base accepted, without
                    // the report check.
                    if (eventType == DBT.DEVICEREMOVECOMPLETE)
                    {
                        result = true;
                    }
                    else
                    {
                        foreach (HidDevice hidDevice in hidDevices)
                        {
                            // Each enumerated device is disposed after it is checked, including
                            // the ones whose path does not match.
                            using (hidDevice)
                            {
                                if (MessageIsFromDevice(hidDevice, ref devBroadcastDeviceInterface))
                                {
                                    //Quit looping here
                                    if (HasMatchingReport(hidDevice, _UsagePage, _Usage))
                                    {
                                        result = true;
                                    }
                                    else
                                    {
                                        // if there's no matching usage, no point trying to continue
                                    }
                                    // The loop stops at the first path match, whether or not the
                                    // usage matched, so at most one device's reports are read per
                                    // notification.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        private static bool MessageIsFromDevice(HidDevice hidDevice, ref DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface)
        {
            // Paths are compared ordinally and ignoring case, so a broadcast name that differs
            // only in letter case still matches.
            return string.Equals(hidDevice.DevicePath, devBroadcastDeviceInterface.Name, StringComparison.OrdinalIgnoreCase);
        }

        private static bool HasMatchingReport(HidDevice hidDevice, ushort usagePage, ushort usage)
        {
            // Both ids must match on the same report; for example, page 1 with usage 6 does not
            // match a device whose only report is page 1 with usage 2.
            return hidDevice.Reports.Any(x => x.UsagePage.Id == usagePage && x.Usage.Id == usage);
        }
    }
}
