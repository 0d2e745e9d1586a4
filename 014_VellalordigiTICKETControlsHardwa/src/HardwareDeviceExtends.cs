using System;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware {
	/// <summary>
	/// Framework extensions for hardware devices.
	/// </summary>
	public static class HardwareDeviceExtends {
		/// <summary>
		/// Deallocates the specified <paramref name="device"/>.
		/// </summary>
		/// <param name="device">The device to deallocate.</param>
		/// <exception cref="System.InvalidOperationException">The device could not be unallocated.</exception>
		public static void Unallocate(this IHardwareDevice device) {
			// TryUnallocate reporting false becomes an exception, which names the device type so
			// the failing device can be identified.
			if (!device.TryUnallocate()) {
				throw new InvalidOperationException(string.Format("Unable to unallocate device '{0}'", device.GetType().FriendlyName()));
			}
		}
	}
}
