/*
 * Byte tags for local descriptor items. 0x6 has no member, so StringIndex through Delimiter need
 * their explicit values rather than following DesignatorMaximum.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    public enum HIDP_LOCAL_ITEM_TYPE : byte
    {
        Usage = 0x0,
        UsageMinimum = 0x1,
        UsageMaximum = 0x2,
        DesignatorIndex = 0x3,
        DesignatorMinimum = 0x4,
        DesignatorMaximum = 0x5,
        // 0x6 Reserved
        StringIndex = 0x7,
        StringMinimum = 0x8,
        StringMaximum = 0x9,
        Delimiter = 0xa,
    }
}
