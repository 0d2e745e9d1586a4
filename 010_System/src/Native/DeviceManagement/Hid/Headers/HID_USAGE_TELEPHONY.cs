/*
 * Telephony page usages as ushort values, PHONE at 0x01 and the rest counting on to
 * PROGRAMMABLE_BUTTON at 0x07.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_USAGE_TELEPHONY : ushort
    {
        PHONE = 0x0001,
        ANSWERING_MACHINE,
        MESSAGE_CONTROLS,
        HANDSET,
        HEADSET,
        KEYPAD,
        PROGRAMMABLE_BUTTON,
    }
}
