using System.Native;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace System.Native
{
    /// <summary>
    /// All five uints here share one 4-byte field; header.size must count it once.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct DISPLAYCONFIG_TARGET_DEVICE_NAME_FLAGS
    {
        [FieldOffset(0)] public uint friendlyNameFromEdid;
        [FieldOffset(0)] public uint friendlyNameForced;
        [FieldOffset(0)] public uint edidIdsValid;
        [FieldOffset(0)] public uint reserved;
        [FieldOffset(0)] public uint value;
    }
}
