/*
 * Finds HID barcode scanners that expose an input report with one specific usage and turns each
 * one into a HidBarcodeScanner for the provider base class. The usage held in
 * _ScannedDataReportUsage drives everything: the monitor is built with it, devices are filtered on
 * it, and each scanner gets the report found for it. When a device-change event arrives,
 * TryCreateDevice re-enumerates the system list and matches by DevInst, while TryFindDevice
 * searches the scanners the provider already holds. A separate class gates the provider on the
 * absence of one USB device.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using System.Native;

using System.Native.DeviceManagement;
using System.Native.DeviceManagement.Usb;

using System.Native.DeviceManagement.Hid;


using System.Native.DeviceManagement.Hid.HidCollections;

using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Controls.Hardware.Providers;

using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Scanning
{
    internal class IsNotEA30Scanner
        : Vellalor.digiTICKET.Utilities.Attributes.IIsValidProvider
    {
        public bool IsValid
        {
            get
            {
                // IsValid is true only when GetDevices returns null for this vendor and product
                // pair; any non-null result, even an empty one, makes it false.
                var devs = UsbDeviceManager.GetDevices(INTERMEC_VID, EA30_PID);

                return devs == null;
            }
        }

        private const UInt16 EA30_PID = 0x0809;
        private const UInt16 INTERMEC_VID = 0x067E;
    }

    [Vellalor.digiTICKET.Utilities.Attributes.IsValidProvider(
        typeof(Vellalor.digiTICKET.Controls.Hardware.OS.Scanning.IsNotEA30Scanner))]
    public class HidBarcodeScannersProvider
        : Vellalor.digiTICKET.Controls.Hardware.Providers.HardwareDeviceProviderWithDeviceMessageMonitor<IScanner>
    {
        protected override DeviceMessageMonitor CreateMonitor()
        {
            return new HidDeviceMessageMonitor(_ScannedDataReportUsage);
        }

        protected override bool TryCreateDevice(
            DeviceChangeEventArgs e,
            out IScanner result)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            result = null;

            DEVINST devInst = e.DeviceInst;

            // A default DEVINST means the event names no device instance, so no lookup is tried
            // and the method returns false.
            if (devInst != default(DEVINST))
            {
                IHidDevice dev;

                var hidBarcodeScannersDevices = HidBarcodeScannersDevices;

                if (hidBarcodeScannersDevices.TryGetFirst(x => x.DevInst == devInst, out dev))
                {
                    IHidReportDescriptor report = default(IHidReportDescriptor);
                    // A device that passed the filter can still lack a report for this usage at
                    // this point; result then stays null and the method returns false.
                    if (dev.TryGetInputReport(_ScannedDataReportUsage, out report))
                    {
                        result = new HidBarcodeScanner(dev, report);
                    }
                }
            }

            return result != null;
        }

        protected override bool TryCreateMonitoredDevices(out System.Collections.Generic.IEnumerable<IScanner> result)
        {
            return ((IEnumerable<IScanner>)HidBarcodeScanners).TryGetAny(out result);
        }

        protected override bool TryFindDevice(DeviceChangeEventArgs e, out IScanner result)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            DEVINST devInst = e.DeviceInst;

            // Searches the provider's own collection rather than the system, matching by DevInst;
            // Cast assumes that every held item is a HidBarcodeScanner.
            result = this.Cast<Vellalor.digiTICKET.Controls.Hardware.OS.Scanning.HidBarcodeScanner>().FirstOrDefault(x => x.DevInst == devInst);

            return result != null;
        }

        /// <summary>
        /// Lazy iterator: each enumeration queries the system device list again and builds new
        /// scanner objects.
        /// </summary>
        private static IEnumerable<Vellalor.digiTICKET.Controls.Hardware.OS.Scanning.HidBarcodeScanner> HidBarcodeScanners
        {
            get
            {
                var hidBarcodeScannersDevices = HidBarcodeScannersDevices;

                IHidReportDescriptor report = default(IHidReportDescriptor);

                foreach (var hidDev in hidBarcodeScannersDevices)
                {
                    if (hidDev.TryGetInputReport(_ScannedDataReportUsage, out report))
                        yield return new HidBarcodeScanner(hidDev, report);
                }
            }
        }

        private static IEnumerable<IHidDevice> HidBarcodeScannersDevices
        {
            get
            {
                var hidDevices =
                    from dev in SystemDeviceInterfaces.Input.Hid.BarcodeScanners
                    where dev.InputReports.Any(report => report.Usage.Equals(_ScannedDataReportUsage))
                    select dev;

                return hidDevices;
            }
        }

        private static Usage _ScannedDataReportUsage =
            new Usage(0x008C, 0x0012);
    }
}
