/*
 * Extends the element context with a device interface. Interface properties are read through
 * DeviceInfoSet, passing DeviceInterfaceData by reference and a set handle obtained from the base
 * class on each call.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.Native.DeviceManagement.Headers;

namespace System.Native.DeviceManagement
{
    internal class DeviceInterfaceElementContext : DeviceInfoElementContext
    {
        /// <summary>
        /// Public fields, so they can be passed by ref to the DeviceInfoSet calls.
        /// </summary>
        public SP_DEVICE_INTERFACE_DATA DeviceInterfaceData;
        public SP_DEVICE_INTERFACE_DETAIL_DATA DeviceInterfaceDetailData;

        public DeviceInterfaceElementContext(IDeviceInfoSet deviceInfoSet)
            : base(deviceInfoSet)
        {
        }

        public object GetDeviceInterfaceProperty(PKEY key)
        {
            object retval;
            DEVPROP_TYPE valueType;
            // A failure throws InvalidOperationException, whereas a failed key listing in the
            // method below returns an empty list.
            if (!DeviceInfoSet.TryGetDeviceInterfaceProperty(this.DeviceInfoSetHandle, ref this.DeviceInterfaceData, key, out valueType, out retval))
                throw new InvalidOperationException();

            return retval;
        }

        public IReadOnlyList<PKEY> GetDeviceInterfacePropertyKeys()
        {
            IReadOnlyList<PKEY> retval;
            if (!DeviceInfoSet.TryGetDeviceInterfacePropertyKeys(this.DeviceInfoSetHandle, ref this.DeviceInterfaceData, out retval))
                retval = new PKEY[0].AsReadOnlyList();

            return retval;
        }
    }
}
