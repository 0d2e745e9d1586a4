/*
 * Names the usage IDs of the HID Game Controls page as ushort constants, so raw 16-bit usage
 * values can be cast to and compared with named members.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_USAGE_GAME_CONTROL : ushort
    {
        UNDEFINED = 0x00,
        GAME_CONTROLLER_3D = 0x1,
        PINBALL_DEVICE = 0x2,
        GUN_DEVICE = 0x3,

        /// <summary>
        /// Values jump from 0x3 to 0x20, and every member is assigned explicitly, so reordering
        /// lines changes no value.
        /// </summary>
        POINT_OF_VIEW = 0x20,
        TURN_RIGHT_LEFT = 0x21,
        PITCH_FORWARD_BACKWARD = 0x22,
        ROLL_RIGHT_LEFT = 0x23,
        MOVE_RIGHT_LEFT = 0x24,
        MOVE_FORWARD_BACKWARD = 0x25,
        MOVE_UP_DOWN = 0x26,
        LEAN_RIGHT_LEFT = 0x27,
        LEAN_FORWARD_BACKWARD = 0x28,
        HEIGHT_OF_POV = 0x29,
        FLIPPER = 0x2A,
        SECONDARY_FLIPPER = 0x2B,
        BUMP = 0x2C,
        NEW_GAME = 0x2D,
        SHOOT_BALL = 0x2E,
        PLAYER = 0x2F,
        GUN_BOLT = 0x30,
        GUN_CLIP = 0x31,
        GUN_SELECTOR_NARY = 0x32,
        GUN_SINGLE_SHOT = 0x33,
        GUN_BURST = 0x34,
        GUN_AUTOMATIC = 0x35,
        GUN_SAFETY = 0x36,
        GAMEPAD_FIRE_JUMP = 0x37,
        GAMEPAD_TRIGGER = 0x39,
    }
}
