/*
 * Descriptor item categories 0 to 3, so each value fits in two bits.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HIDP_ITEM_TYPE : byte
    {
        Main = 0,
        Global = 1,
        Local = 2,
        Reserved = 3
    }
}
