/*
 * HID usage page IDs as a public ushort enum; USAGE_AND_PAGE stores one of these beside a raw
 * usage value.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    public enum HID_USAGE_PAGE : ushort
    {
        UNDEFINED = 0x00,
        GENERIC_DESKTOP = 0x01,
        /// <summary>
        /// SIMULATION through DIGITIZER count on from GENERIC_DESKTOP, taking 0x02 to 0x0D.
        /// </summary>
        SIMULATION,
        VR,
        SPORT,
        GAME_CONTROL,
        GENERIC_DEVICE,
        KEYBOARD,
        LED,
        BUTTON,
        ORDINAL,
        TELEPHONY,
        CONSUMER,
        DIGITIZER,
        PHYSICAL_INTERFACE_DEVICE = 0x0F,
        /// <summary>
        /// UNICODE is 0x10.
        /// </summary>
        UNICODE,

        ALPHANUMERIC_DISPLAY = 0x14,

        MEDICAL = 0x40,

        MONITOR_USB = 0x80,
        /// <summary>
        /// MONITOR_USB_ENUM through MONITOR_RESERVED are 0x81 to 0x83, and POWER is set explicitly
        /// to the next value, 0x84.
        /// </summary>
        MONITOR_USB_ENUM,
        MONITOR_VESA,
        MONITOR_RESERVED,

        POWER = 0x84,
        BATTERY,
        POWER_RESERVED1,
        POWER_RESERVED2,

        BARCODE_SCANNER = 0x8C,
        WEIGHING_DEVICE = 0x8D,
        MAGNETIC_STRIPE_READERS = 0x8E,

        CAMERA = 0x90,
        ARCADE,
    }
}
