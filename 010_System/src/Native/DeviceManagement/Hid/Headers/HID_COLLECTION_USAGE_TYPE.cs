/*
 * Collection usage kinds as int values 0 to 5 in declaration order.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_COLLECTION_USAGE_TYPE
    {
        NAry,
        CA,
        CL,
        CP,
        US,
        UM,
    }
}
