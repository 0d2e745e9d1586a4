/*
 * HID VR Controls usage IDs as ushort values; device types run 0x01 to 0x0A.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_USAGE_VR : ushort
    {
        UNIDENTIFIED = 0x00,
        BELT = 0x01,
        BODY_SUIT = 0x02,
        FLEXOR = 0x03,
        GLOVE = 0x04,
        HEAD_TRACKER = 0x05,
        HEAD_MOUNTED_DISPLAY = 0x06,
        HAND_TRACKER = 0x07,
        OCULOMETER = 0x08,
        VEST = 0x09,
        ANIMATRONIC_DEVICE = 0x0A,
        STEREO_ENABLE = 0x20,
        /// <summary>
        /// Implicitly 0x21, following STEREO_ENABLE.
        /// </summary>
        DISPLAY_ENABLE,
    }
}
