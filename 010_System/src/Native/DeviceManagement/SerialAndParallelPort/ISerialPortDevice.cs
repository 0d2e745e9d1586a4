
/*
 * Describes a serial-port device interface by its port name and by timing and configuration
 * settings, all of them typed as plain objects except the name.
 */
namespace System.Native.DeviceManagement.SerialAndParallelPort
{
    public interface ISerialPortDevice : IDeviceInterfaceElement
    {
        object ConfigData { get; }

        object LatencyTimer { get; }

        object MinReadTimeout { get; }

        object MinWriteTimeout { get; }

        object PollingPeriod { get; }

        string PortName { get; }
    }
}
