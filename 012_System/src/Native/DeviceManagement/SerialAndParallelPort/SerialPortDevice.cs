/*
 * Exposes a serial port device interface element whose port settings are read by value name from
 * its custom registry properties. The constructor only forwards the SetupAPI data to
 * DeviceInterfaceElement.
 */
using System.Native.DeviceManagement.Headers;
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.SerialAndParallelPort
{
    public class SerialPortDevice : DeviceInterfaceElement
    {
        #region Properties
        public string PortName
        {
            // This is the only value that is cast, to string. A stored value of another type makes
            // the cast throw InvalidCastException, while a null casts to null.
            get { return (string) CustomRegistryProperties["PortName"]; }
        }

        public object PollingPeriod
        {
            // Returned uncast, as whatever object the registry property lookup produced, and the
            // remaining settings below work the same way, so callers check the type themselves.
            get { return CustomRegistryProperties["PollingPeriod"]; }
        }

        public object ConfigData
        {
            get { return CustomRegistryProperties["ConfigData"]; }
        }

        public object MinReadTimeout
        {
            get { return CustomRegistryProperties["MinReadTimeout"]; }
        }

        public object MinWriteTimeout
        {
            get { return CustomRegistryProperties["MinWriteTimeout"]; }
        }

        public object LatencyTimer
        {
            get { return CustomRegistryProperties["LatencyTimer"]; }
        }
        #endregion

        #region Constructor
        internal SerialPortDevice(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData,
                                  ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData,
                                  ref SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData,
                                  uint elementIndex)
            : base(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, elementIndex)
        {
        }
        #endregion Constructor
    }
}
