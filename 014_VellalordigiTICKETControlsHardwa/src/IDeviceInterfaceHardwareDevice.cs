using System.Native.DeviceManagement;

namespace Vellalor.digiTICKET.Controls.Hardware
{
    /// <summary>
    /// Provides an interface for a device interface hardware device.
    /// </summary>
    public interface IDeviceInterfaceHardwareDevice : IHardwareDevice
    {
        /// <summary>
        /// Gets the device interface.
        /// </summary>
        /// <value>
        /// The device interface.
        /// </value>
        IDeviceInterfaceElement DeviceInterface { get; }
    }
}
