/*
 * One unknown token: a token byte, three reserved bytes and a 32-bit field, all private.
 */
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Hid.Headers
{
    internal struct HIDP_UNKNOWN_TOKEN
    {
        private byte Token;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] private byte[] Reserved;
        private uint BitField;
    }
}
