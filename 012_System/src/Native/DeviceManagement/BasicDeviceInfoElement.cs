/*
 * Adds nothing to DeviceInfoElement; the constructor only forwards the device info set handle,
 * device data and element index to the base.
 */
using System.Native.DeviceManagement.Headers;
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement
{
    internal class BasicDeviceInfoElement : DeviceInfoElement
    {
        public BasicDeviceInfoElement(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, uint elementIndex)
            : base(deviceInfoSet, ref deviceInfoData, elementIndex)
        {
        }
    }
}
