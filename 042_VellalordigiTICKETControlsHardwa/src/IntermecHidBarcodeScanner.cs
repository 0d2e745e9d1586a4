/*
 * Extends the general HID barcode scanner so that each instance, when constructed, inserts an
 * IntermecTriggerReportProvider at position 2 of its device's report provider store.
 */
using System.Native.DeviceManagement.Hid;
using System.Native.DeviceManagement.Hid.HidCollections;

using Vellalor.digiTICKET.Controls.Hardware.OS.Scanning;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Hardware.Intermec.FZM1
{
    internal class IntermecHidBarcodeScanner
        : HidBarcodeScanner
    {
        public IntermecHidBarcodeScanner([NotNull]IHidDevice device, [NotNull]IHidReportDescriptor reportDescriptor) 
            : base(device, reportDescriptor)
        {
            device.ReportProviderStore.Insert(2, new IntermecTriggerReportProvider());
        }
    }
}
