/*
 * Reply packet for a source name request: the shared header and a fixed 32-character device name.
 */
using System.Native;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace System.Native
{
    public struct DISPLAYCONFIG_SOURCE_DEVICE_NAME
    {
        public DISPLAYCONFIG_DEVICE_INFO_HEADER header;

        /// <summary>
        /// U2 keeps each char two bytes wide; this struct sets no Unicode charset, so a plain char
        /// would marshal as one byte.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U2)]
        public char[] viewGdiDeviceName;
    }
}
