/*
 * Simulation page usages as ushort values; RUDDER is 0xBA and THROTTLE follows at 0xBB.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_USAGE_SIMULATION : ushort
    {
        RUDDER = 0xBA,
        THROTTLE,
    }
}
