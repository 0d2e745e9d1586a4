/*
 * Byte-sized collection kinds numbered in declaration order: Physical is 0 and UsageModifier is 6.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HIDP_COLLECTION_TYPE : byte
    {
        Physical,
        Application,
        Logical,
        Report,
        NamedArray,
        UsageSwitch,
        UsageModifier
    }
}
