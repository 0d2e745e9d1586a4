/*
 * One indexed data entry. Its value is either a 32-bit RawValue or, overlaid at offset 4, a
 * one-byte On flag.
 */
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Hid.Headers
{
    [StructLayout(LayoutKind.Explicit)]
    internal struct HIDP_DATA
    {
        [FieldOffset(0)] public ushort  DataIndex;
        [FieldOffset(2)] private ushort Reserved;       // Padding
        [FieldOffset(4)] public uint   RawValue;
        /// <summary>
        /// On shares its byte with RawValue's storage, so writing one changes the other.
        /// </summary>
        [FieldOffset(4), MarshalAs(UnmanagedType.U1)] public bool   On;
    }
}
