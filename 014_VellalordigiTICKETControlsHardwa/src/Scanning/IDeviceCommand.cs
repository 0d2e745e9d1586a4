namespace Vellalor.digiTICKET.Controls.Hardware.Scanning
{
    /// <summary>
    /// Provides an interface for a device command.
    /// </summary>
    public interface IDeviceCommand
    {
        /// <summary>
        /// Gets or sets the command to send to the device.
        /// </summary>
        /// <value>
        /// The command.
        /// </value>
        byte[] Command { get; set; }
    }
}
