/*
 * Data usage kinds as int values 0 to 4 in declaration order.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_DATA_USAGE_TYPE
    {
        Sel,
        SV,
        SF,
        DV,
        DF
    }
}
