/*
 * Builds a DeviceInfoElement subtype for the element at a given index of a device information set.
 * When that element also exposes an interface of the filter's class, the interface-aware factory
 * is used; otherwise a plain element is created. It returns false with a default result only when
 * no element exists at that index.
 */
using System.Native.DeviceManagement.Headers;
using System.Runtime.InteropServices;
namespace System.Native.DeviceManagement
{
    internal static class DeviceInfoElementProvider
    {
        internal static bool TryCreateDeviceInfoElement<TDeviceInfo>(DeviceInfoSetFilter filter, SafeHandle deviceInfoSet, uint index, out TDeviceInfo result)
            where TDeviceInfo : DeviceInfoElement
        {
            bool r = false;
            result = default(TDeviceInfo);
            SP_DEVINFO_DATA data;
            if (DeviceManager.TryGetDeviceInfoData(deviceInfoSet, index, out data))
            {
                SP_DEVICE_INTERFACE_DATA interfaceData;
                SP_DEVICE_INTERFACE_DETAIL_DATA interfaceDetailData;
                if (DeviceManager.TryGetDeviceInterfaceAndDetail(deviceInfoSet, filter.ClassGuid, ref data, out interfaceData, out interfaceDetailData))
                    result = DeviceManager.CreateDeviceInterfaceElement<TDeviceInfo>(deviceInfoSet, ref data, ref interfaceData, ref interfaceDetailData, index);
                else
                    result = DeviceManager.CreateDeviceInfoElement<TDeviceInfo>(deviceInfoSet, ref data, index);
                r = true;
            }
            return r;
        }
    }
}
