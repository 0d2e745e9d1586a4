using System.Native;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
namespace System.Native
{
    /// <summary>
    /// Each uint here is a separate field; header.size must account for all five.
    /// </summary>
    public struct DISPLAYCONFIG_TARGET_DEVICE_NAME_FLAGS
    {
        public uint friendlyNameFromEdid;
        public uint friendlyNameForced;
        public uint edidIdsValid;
        public uint reserved;
        public uint value;
    }
}
