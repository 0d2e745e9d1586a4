namespace Vellalor.digiTICKET.Controls.Hardware.Scanning {
	/// <summary>
	/// Default implementation of a device command.
	/// </summary>
	public class DeviceCommand : IDeviceCommand {
		/// <summary>
		/// Gets or sets the array of bytes that comprise the command.
		/// </summary>
		public byte[] Command {
			get;
			set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceCommand"/> class.
		/// </summary>
		/// <param name="command">The command to send.</param>
		public DeviceCommand(byte[] command) {
			// The array is stored as given, not copied, so later changes by the caller show up in
			// Command.
			Command = command;
		}
	}
}
