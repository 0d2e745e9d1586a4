/*
 * Exposes serial-port settings by reading named entries from the element's custom registry
 * properties. All but PortName return untyped objects. PortName casts its entry, so a null stays
 * null and a non-string value throws InvalidCastException.
 */
using System.Native.DeviceManagement.Headers;


namespace System.Native.DeviceManagement.SerialAndParallelPort
{
    /// <summary>
    /// SerialPortDevice
    /// </summary>
    
    internal class SerialPortDevice : DeviceInterfaceElement, ISerialPortDevice
    {
        internal SerialPortDevice(DeviceInterfaceElementContext context)
            : base(context)
        { }

        public object ConfigData => CustomRegistryProperties["ConfigData"];

        public object LatencyTimer => CustomRegistryProperties["LatencyTimer"];

        public object MinReadTimeout => CustomRegistryProperties["MinReadTimeout"];

        public object MinWriteTimeout => CustomRegistryProperties["MinWriteTimeout"];

        public object PollingPeriod => CustomRegistryProperties["PollingPeriod"];

        public string PortName => (string)CustomRegistryProperties["PortName"];
    }
}
