/*
 * Reply packet for an adapter name request: the shared header followed by a fixed 128-character
 * path.
 */
using System.Native;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace System.Native
{
    /// <summary>
    /// The Unicode charset makes each char marshal as two bytes, matching wide native text.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DISPLAYCONFIG_ADAPTER_NAME
    {
        public DISPLAYCONFIG_DEVICE_INFO_HEADER header;

        /// <summary>
        /// When converting to a string, read the text only up to the first '\0'.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public char[] adapterDevicePath;
    }
}
