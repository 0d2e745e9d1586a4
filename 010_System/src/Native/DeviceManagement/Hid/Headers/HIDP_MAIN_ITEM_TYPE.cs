/*
 * Byte-sized main item tags with explicit values, from Input at 0x8 through EndCollection at 0xC.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HIDP_MAIN_ITEM_TYPE : byte
    {
        // 0x0 - 0x7 Reserved
        Input = 0x8,
        Output = 0x9,
        Collection = 0xa,
        Feature = 0xb,
        EndCollection = 0xc,
    }
}
