/*
 * Finds HID barcode scanners and wraps each one as an IntermecHidBarcodeScanner. A device
 * qualifies when it exposes an input report with the scanned-data usage. Creation on device
 * arrival and the enumeration of monitored devices both filter through the same
 * HidBarcodeScannersDevices property. Lookup on a device change matches by DevInst against the
 * scanners this provider already holds. The constructor passes the provider to
 * IntermecHidDummyScannerProvider, which reads a device out of its first scanner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Native.DeviceManagement;
using System.Native.DeviceManagement.Hid;
using System.Native.DeviceManagement.Hid.Headers;
using System.Native.DeviceManagement.Hid.HidCollections;
using static System.Native.DeviceManagement.SystemDeviceInterfaces.Input.Hid;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Controls.Hardware.Intermec.FZM1
{
    [IsValidProvider(typeof(IsEA30Scanner))]
    public class IntermecHidBarcodeScannersProvider
         : Vellalor.digiTICKET.Controls.Hardware.OS.Scanning.HidBarcodeScannersProvider
    {
        public IntermecHidBarcodeScannersProvider()
        {
            IntermecHidDummyScannerProvider.Attach(this);
        }

        #region HidBarcodeScannersProvider Members
        protected override bool TryCreateDevice(DeviceChangeEventArgs e, out IScanner result)
        {
            result = null;

            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            DEVINST devInst = e.DeviceInst;

            // A default DEVINST names no device, so no lookup is made and the method returns false
            // with result still null.
            if (devInst != default(DEVINST))
            {
                IHidDevice device;
                if (HidBarcodeScannersDevices.TryGetFirst(x => x.DevInst == devInst, out device))
                {
                    IHidReportDescriptor reportDescriptor;
                    // A device that matches by DevInst but has no scanned-data input report yields
                    // no scanner.
                    if (device.TryGetInputReport(_ScannedDataReportUsage, out reportDescriptor))
                    {
                        result = new IntermecHidBarcodeScanner(device, reportDescriptor);
                    }
                }
            }

            return (result != null);
        }

        protected override bool TryCreateMonitoredDevices(out IEnumerable<IScanner> result)
        {
            return HidBarcodeScanners.TryGetAny(out result);
        }

        protected override bool TryFindDevice(DeviceChangeEventArgs e, out IScanner result)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            DEVINST DevInstParent = e.DeviceInst;

            // Cast requires every scanner held by this provider to be an
            // IntermecHidBarcodeScanner; otherwise enumeration throws InvalidCastException.
            result = this.Cast<IntermecHidBarcodeScanner>().FirstOrDefault(x => x.DevInst == DevInstParent);

            return result != null;
        }

        #endregion

        #region Constants âŽ¼ static (1)

        private static Usage _ScannedDataReportUsage = new Usage((ushort)HID_USAGE_PAGE.BARCODE_SCANNER, 18);

        #endregion Constants

        #region Properties âŽ¼ static (2)

        /// <summary>
        /// Yields lazily, so each enumeration builds new scanner objects for the qualifying devices
        /// rather than reusing earlier ones.
        /// </summary>
        private static IEnumerable<OS.Scanning.HidBarcodeScanner> HidBarcodeScanners
        {
            get
            {
                foreach (IHidDevice device in HidBarcodeScannersDevices)
                {
                    IHidReportDescriptor reportDescriptor;
                    if (device.TryGetInputReport(_ScannedDataReportUsage, out reportDescriptor))
                    {
                        yield return new IntermecHidBarcodeScanner(device, reportDescriptor);
                    }
                }
            }
        }

        private static IEnumerable<IHidDevice> HidBarcodeScannersDevices
        {
            get
            {
                // Queried again on each access; a device qualifies when any of its input reports
                // has a usage equal to the scanned-data usage.
                return SystemDeviceInterfaces.Input.Hid.BarcodeScanners.Where(x => x.InputReports.Any(y => y.Usage.Equals(_ScannedDataReportUsage)));
            }
        }

        #endregion Properties âŽ¼ static
    }
}
