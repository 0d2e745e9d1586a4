/*
 * Validity check used by the IsValidProvider attributes. It asks the USB device manager for
 * devices with the given vendor and product IDs and treats any non-null result as valid.
 */
using Vellalor.digiTICKET.Utilities.Attributes;

using System.Native.DeviceManagement.Usb;

namespace Vellalor.digiTICKET.Controls.Hardware.Intermec.FZM1
{
    internal class IsEA30Scanner
        : IIsValidProvider
    {
        private const ushort EA30_PID = 0x0809;
        private const ushort INTERMEC_VID = 0x067E;

        #region IIsValidProvider Members
        public bool IsValid
        {
            get
            {
                IUsbDevice[] devices = UsbDeviceManager.GetDevices(INTERMEC_VID, EA30_PID);
                return (devices != null);
            }
        }

        #endregion
    }
}
