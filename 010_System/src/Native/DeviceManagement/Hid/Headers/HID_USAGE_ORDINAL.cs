/*
 * Ordinal page usages as ushort values; INSTANCE_n equals n for 1 to 9, and zero has no name.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_USAGE_ORDINAL : ushort
    {
        INSTANCE_1 = 1,
        INSTANCE_2,
        INSTANCE_3,
        INSTANCE_4,
        INSTANCE_5,
        INSTANCE_6,
        INSTANCE_7,
        INSTANCE_8,
        INSTANCE_9,
    }
}
