/*
 * Enumerates HID button usage values as unsigned 16-bit numbers, with zero meaning none pressed.
 */
namespace System.Native.DeviceManagement.Hid.Headers {
	internal enum HID_USAGE_BUTTON : ushort {
		NO_BUTTON_PRESSED = 0,
		BUTTON_1_PRIMARY = 0x0001,
		/// <summary>
		/// Unassigned members count up by one, so BUTTON_2_SECONDARY is 2 and BUTTON_9 is 9.
		/// </summary>
		BUTTON_2_SECONDARY,
		BUTTON_3_TERTIARY,
		BUTTON_4,
		BUTTON_5,
		BUTTON_6,
		BUTTON_7,
		BUTTON_8,
		BUTTON_9
	}
}
