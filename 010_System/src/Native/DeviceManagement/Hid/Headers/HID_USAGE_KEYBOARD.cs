/*
 * HID keyboard usage IDs for a few keys as ushort values, with members not listed in numeric
 * order.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_USAGE_KEYBOARD : ushort
    {
        NOEVENT = 0x00,
        ROLLOVER,
        POSTFAIL,
        UNDEFINED,
        /// <summary>
        /// Implicitly 4, one past UNDEFINED = 3.
        /// </summary>
        aA,
        zZ = 29,
        ONE,
        ZERO = 39,
        LCTRL = 224,
        /// <summary>
        /// LSHFT through RGUI count on from LCTRL, taking 225 to 231.
        /// </summary>
        LSHFT,
        LALT,
        LGUI,
        RCTRL,
        RSHFT,
        RALT,
        RGUI,
        SCROLL_LOCK = 71,
        NUM_LOCK = 83,
        F1 = 58,
        F12 = 69,
        RETURN = 40,
        ESCAPE = 41,
        DELETE = 42,
        PRINT_SCREEN = 70,
    }
}
