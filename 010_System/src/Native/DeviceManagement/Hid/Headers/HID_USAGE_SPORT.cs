/*
 * HID Sports Controls usage IDs as ushort values, with device types, stick measurements and golf
 * club types in separate blocks.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_USAGE_SPORT : ushort
    {
        UNIDENTIFIED = 0x00,
        BASEBALL_BAT = 0x01,
        GOLF_CLUB = 0x02,
        ROWING_MACHINE = 0x03,
        TREADMILL = 0x04,
        OAR = 0x30,
        SLOPE = 0x31,
        RATE = 0x32,
        STICK_SPEED = 0x33,
        STICK_FACE_ANGLE = 0x34,
        STICK_HEEL_TOE = 0x35,
        STICK_FOLLOW_THROUGH = 0x36,
        STICK_TEMPO = 0x37,
        STICK_TYPE_NARY = 0x38,
        STICK_HEIGHT = 0x39,
        PUTTER = 0x50,
        /// <summary>
        /// IRON_1 to IRON_11 run 0x51 to 0x5B; the three wedges take 0x5C to 0x5E and WOOD_1 0x5F.
        /// </summary>
        IRON_1,
        IRON_2,
        IRON_3,
        IRON_4,
        IRON_5,
        IRON_6,
        IRON_7,
        IRON_8,
        IRON_9,
        IRON_10,
        IRON_11,
        SAND_WEDGE,
        LOFT_WEDGE,
        POWER_WEDGE,
        WOOD_1,
        /// <summary>
        /// Set explicitly, though 0x60 is also the next implicit value after WOOD_1.
        /// </summary>
        WOOD_3 = 0x60,
        WOOD_5,
        WOOD_7,
        WOOD_9,
    }
}
